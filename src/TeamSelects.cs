/*
 * Shows a selection outline sprite that matches a team's reserve size, with one set of sprites for
 * each side, and hides them all at start. ShowSelects remembers the sprite it turned on.
 * ScaleSelect and DimSelect act only on that remembered sprite, so each needs a prior ShowSelects
 * call.
 */
using UnityEngine;
using System;

public class TeamSelects : BanditsBehaviour 
{
    [Serializable]
    public class Selects
    {
        public tk2dSprite two;
        public tk2dSprite three;
        public tk2dSprite four;
    }

    public Selects MainSelects;
    public Selects OpponentSelects;

    private tk2dSprite currentSprite;

    private void Start()
    {
        HideSelects();
    }

    public void ShowSelects(Team team)
    {
        Selects selects = null;

        switch (team.Position)
        {
            case TeamPosition.Main:
                selects = MainSelects;
                break;
            case TeamPosition.Opponent:
                selects = OpponentSelects;
                break;
        }

        // A reserve size of 2 or 3 picks that sprite; any other size, such as 1 or 5, falls
        // through to four.
        if (team.ReserveSize == 2)
        {
            currentSprite = selects.two;
        }
        else if (team.ReserveSize == 3)
        {
            currentSprite = selects.three;
        }
        else
        {
            currentSprite = selects.four;
        }

        // A sprite shown earlier stays on; only HideSelects turns sprites off.
        GeneralUtils.ToggleGameObject(currentSprite.gameObject, true);

        // Every hero in the team also has its own button show the selection.
        foreach (Hero hero in team.Heroes)
        {
            hero.HeroButton.ShowTeamSelection();
        }
    }

    public void HideSelects()
    {
        HideSelects(MainSelects);
        HideSelects(OpponentSelects);
    }

    private void HideSelects(Selects selects)
    {
        GeneralUtils.ToggleGameObject(selects.two.gameObject, false);
        GeneralUtils.ToggleGameObject(selects.three.gameObject, false);
        GeneralUtils.ToggleGameObject(selects.four.gameObject, false);
    }

    public void ScaleSelect(Vector3 scale)
    {
        currentSprite.transform.localScale = scale;
        currentSprite.transform.localScale = scale;
    }

    public void DimSelect(float dim)
    {
        // Sets the material float "_Val" on the current sprite to the given dim value.
        GeneralUtils.SetMaterialFloat(currentSprite.gameObject, "_Val", dim, true);
        GeneralUtils.SetMaterialFloat(currentSprite.gameObject, "_Val", dim, true);
    }

}
