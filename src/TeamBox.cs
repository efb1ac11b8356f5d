/*
 * Shows a team label for one hero. SetData stores the profile and, when the player manager reports
 * the hero as an attacker, switches the background to the attack-team sprite and sets the label to
 * Attacker. RefreshData shows the box only while that hero is an attacker.
 */
using UnityEngine;
using System.Security;

using TMPro;

public class TeamBox : BanditsBehaviour
{
    /*********************************************
    * Variables
    *******************************************/
    #region public variables
    public tk2dSprite background;
    public TextMeshPro label;

    #endregion //public variables

    #region protected variables

    #endregion //protected variables

    #region private variables
    HeroProfile heroProfile = null;

    #endregion //private variables

    /*********************************************
    * Functions
    *******************************************/
    #region public methods
    #region built in

    #endregion //built in

    public void SetData(HeroProfile heroProfile)
    {
        // Stored so RefreshData checks the same hero later, which means SetData must run first.
        this.heroProfile = heroProfile;
        // For a hero that is not an attacker, the sprite and label are left as they were.
        if (BanditsSingleton<PlayerManager>.Instance.IsAttacker(heroProfile))
        {
            background.spriteId = background.GetSpriteIdByName("boxAttackTeam");
            label.text = "Attacker";
        }
    }

    public void RefreshData()
    {
        if (BanditsSingleton<PlayerManager>.Instance.IsAttacker(heroProfile))
            GeneralUtils.ToggleGameObject(gameObject, true);
        else
            GeneralUtils.ToggleGameObject(gameObject, false);
    }
    #endregion //public methods
}
