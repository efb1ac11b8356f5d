/*
 * Shows a hero's head portrait beside a row of turn-order markers. SpawnAnimation hides both
 * animation objects and loads either the character or the mount head animation, which shows itself
 * again in its load callback. It then hides every marker on both sides, shows a deselected marker
 * for each participating teammate in that team's side array, and highlights the hero's own marker.
 * LaneToIndex turns lane and team size into a slot in those arrays. Awake must run before any
 * spawn so the anchor start positions are captured.
 */
using UnityEngine;

public class CharacterHead : MonoBehaviour
{
    private const float TeamIncrement = 8f;
    public tk2dSprite[] PositionsPlayer;
    public tk2dSprite[] PositionsOpponent;
    public Transform PlayerAnchor;
    public Transform OpponentAnchor;
    private Vector3 playerStartPosition;
    private Vector3 opponentStartPosition;
    public CharacterAnimation CharacterAnimation = null;
    public MountAnimation MountAnimation = null;

    private void Awake()
    {
        // Captured once, before SpawnAnimation can move the anchors, so each spawn starts from the
        // same base positions.
        this.playerStartPosition = this.PlayerAnchor.localPosition;
        this.opponentStartPosition = this.OpponentAnchor.localPosition;
    }

    public void SpawnAnimation(Hero hero)
    {
        CharacterAnimation.gameObject.SetActive(false);
        MountAnimation.gameObject.SetActive(false);

        if (!hero.IsMount)
        {
            // Placement and activation wait for the load callback, so the head stays hidden until
            // its animation has loaded.
            CharacterAnimation.loadedDelegate += () => {
                CharacterAnimation.FrontAnimation.transform.localPosition = new Vector3(-2, -2, 0);
                CharacterAnimation.FrontAnimation.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                CharacterAnimation.gameObject.SetActive(true);
            };
            CharacterAnimation.SpawnHeroAnimation(
                hero.HeroClass,
                hero.HeroTier,
                "head"
            );
            CharacterAnimation.StartDisabled();
        }
        else
        {
            MountAnimation.loadedDelegate += () => {
                MountAnimation.HeadFrontAnimation.transform.localPosition = new Vector3(11.7f, -2, 0);
                MountAnimation.HeadFrontAnimation.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                MountAnimation.gameObject.SetActive(true);
            };
            MountAnimation.SpawnAnimation(hero.HeroClass, hero.HeroClass.ToLower(), false, false);
        }
        
        // Markers from both sides are hidden first, so none left over from an earlier hero stay
        // visible.
        foreach (var sprite in this.PositionsPlayer)
        {
            sprite.gameObject.SetActive(false);
        }
        foreach (var sprite2 in this.PositionsOpponent)
        {
            sprite2.gameObject.SetActive(false);
        }
        tk2dSprite[] array;
        string spriteAlias;
        if (hero.CurrentTeam.Position == TeamPosition.Player)
        {
            array = this.PositionsPlayer;
            spriteAlias = "nextTurnAlly";
            this.PlayerAnchor.localPosition = (hero.CurrentTeam.Heroes.Count % 2 != 0) ? this.playerStartPosition : this.playerStartPosition;
        }
        else
        {
            array = this.PositionsOpponent;
            spriteAlias = "nextTurnEnemy";
            this.OpponentAnchor.localPosition = (hero.CurrentTeam.Heroes.Count % 2 != 0) ? this.opponentStartPosition : this.opponentStartPosition;
        }
        foreach (var currentlyAlive in hero.CurrentTeam.Heroes)
        {
            if (BanditsSingleton<DuelManager>.Instance.IsHeroParticipant(currentlyAlive, hero.CurrentTeam.Heroes.Count))
            {
                tk2dSprite tk2dSprite = array[this.LaneToIndex(currentlyAlive)];
                tk2dSprite.gameObject.SetActive(true);
                // Sprite ids are looked up through the first element's collection, so each array
                // needs at least one sprite.
                tk2dSprite.spriteId = array[0].GetSpriteIdByName("nextTurnDeselected");
            }
        }
        // Runs after the loop, so the acting hero's marker takes the side-specific highlight in
        // place of the deselected look.
        array[this.LaneToIndex(hero)].spriteId = array[0].GetSpriteIdByName(spriteAlias);
    }

    /// <summary>
    /// With 2 heroes, Front gives slot 1 and any other lane gives slot 2. With 3 heroes, a lane
    /// whose value is 0 gives slot 1. A lone hero, or a team of any size other than 1 to 4, falls
    /// back to slot 2, so index 2 must exist.
    /// </summary>
    private int LaneToIndex(Hero hero)
    {
        switch (hero.CurrentTeam.Heroes.Count)
        {
            case 1:
                return 2;
            case 2:
                return (hero.CurrentLane != Hero.Lane.Front) ? 2 : 1;
            case 3:
                return (int)(hero.CurrentLane + 1);
            case 4:
                return (int)hero.CurrentLane;
            default:
                return 2;
        }
    }
}
