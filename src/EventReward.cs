/*
 * Draws one slot of a reward row. Awake finds the background, icon box, checkmark and lock among
 * the children. SetData then fills the icon, picks the background sprite and x offset for a first
 * or later slot, and applies one of three states. Each call first hides both markers and dims the
 * icon, then turns back on only what the state needs, so a slot can be refreshed any number of
 * times.
 */
using UnityEngine;
using TMPro;

public class EventReward : BanditsBehaviour
{
    /// <summary>
    /// The icon, checkmark and lock share one local x: -2 in the first slot's background and 2 in
    /// every later slot.
    /// </summary>
    private const float IconBoxOffsetXLeftReward = -2f;
    private const float IconBoxOffsetXMiddleReward = 2f;
    
    public enum State
    {
        Locked,
        Active,
        Complete
    }

    /// <summary>
    /// Background tint by slot index, used for Locked and Complete slots. It has ten entries, so
    /// tableIndex must stay within 0 to 9.
    /// </summary>
    private static Color[] RewardGradients = new Color[]
    {
        new Color32(62, 190, 42, 255),
        new Color32(78, 194, 52, 255),
        new Color32(103, 199, 66, 255),
        new Color32(128, 205, 81, 255),
        new Color32(133, 214, 71, 255),
        new Color32(159, 218, 79, 255),
        new Color32(191, 222, 90, 255),
        new Color32(218, 226, 98, 255),
        new Color32(235, 228, 104, 255),
        new Color32(254, 232, 116, 255),
    };

    private tk2dSprite background;
    private IconBox iconBox;
    private tk2dSprite iconCheckmark;
    private tk2dSprite iconLock;

    private void Awake()
    {
        AssignComponents();
    }

    /* SETUP */
    private void AssignComponents()
    {
        // A lookup is skipped once its field is set, so repeated calls search only for what is
        // still missing.
        if (background == null)
        {
            background = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Background");
        }
        if (iconBox == null)
        {
            iconBox = GeneralUtils.FindComponentInChild<IconBox>(gameObject, "IconBox");
        }
        if (iconCheckmark == null)
        {
            iconCheckmark = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Checkmark");
        }
        if (iconLock == null)
        {
            iconLock = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Lock");
        }
    }

    /* DATA */
    public void SetData(RewardDataManager.RewardData rewardData, int tableIndex, State currentState)
    {
        iconBox.SetData(rewardData, false, 0, BanditsUtils.IconType.Small);
        if (tableIndex == 0)
        {
            background.SetSprite("boxLTEReward1");
            iconBox.transform.SetLocalX(IconBoxOffsetXLeftReward);
            iconCheckmark.transform.SetLocalX(IconBoxOffsetXLeftReward);
            iconLock.transform.SetLocalX(IconBoxOffsetXLeftReward);
        }
        else
        {
            background.SetSprite("boxLTEReward2");
            iconBox.transform.SetLocalX(IconBoxOffsetXMiddleReward);
            iconCheckmark.transform.SetLocalX(IconBoxOffsetXMiddleReward);
            iconLock.transform.SetLocalX(IconBoxOffsetXMiddleReward);
        }
        iconCheckmark.gameObject.SetActive(false);
        iconLock.gameObject.SetActive(false);
        // This reset must come before the switch. The icon stays at half opacity and both markers
        // stay hidden unless the state turns them on, so nothing carries over from a previous
        // state.
        GeneralUtils.SetAlpha(iconBox.gameObject, 0.5f, true);
        switch(currentState)
        {
            case State.Locked:
            {
                background.color = RewardGradients[tableIndex];
                iconLock.gameObject.SetActive(true);
            }
            break;
            case State.Active:
            {
                // Only the active slot gets a white background and a fully opaque icon. Locked and
                // Complete slots are tinted by index, e.g. slot 2 gets (103, 199, 66).
                background.color = Color.white;
                GeneralUtils.SetAlpha(iconBox.gameObject, 1f, true);
            }
            break;
            case State.Complete:
            {
                iconCheckmark.gameObject.SetActive(true);
                background.color = RewardGradients[tableIndex];
            }
            break;
        }
    }
}
