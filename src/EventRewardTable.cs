/*
 * Builds and refreshes a row of event reward slots, with a progress tooltip and a hero panel.
 * Awake finds child objects by path, hides the EventReward template and clones it nine times into
 * a horizontal row. RefreshData relies on those clones, so it must run after Awake. It counts the
 * player's event item, marks each chapter reward Complete, Active or Locked, and places the
 * tooltip and its progress bar over the first unmet reward. It also shows the last reward's hero
 * details when that reward is a hero, and the serialized style decides which side of the row the
 * tooltip sits on.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class EventRewardTable : BanditsBehaviour
{
    public enum Style
    {
        TownScene = 0,
        MapScene = 1,
    }

    private const string PathToTooltip = "Background/Content/Anchor/Tooltip/Background/Content/";
    /// <summary>
    /// Number of slots cloned. A chapter with fewer rewards hides the extra slots, and rewards past
    /// the ninth are never shown.
    /// </summary>
    private const int RewardMax = 9;
    /// <summary>
    /// Slots step 35 after the first and 40 after each later one, giving x values 22, 57, 97, 137
    /// and so on up to 337 for the ninth.
    /// </summary>
    private const float RewardStartX = 22f;
    private const float RewardDeltaXLeft = 35f;
    private const float RewardDeltaXMiddle = 40f;
    /// <summary>
    /// World x range that the tooltip box is clamped into. The arrow is not clamped and keeps
    /// following its slot.
    /// </summary>
    private const float TooltipMinimumX = -153f;
    private const float TooltipMaximumX = 72f;
    /// <summary>
    /// Local y of the tooltip for each style: negative with an up arrow in TownScene, positive with
    /// a down arrow in MapScene.
    /// </summary>
    private const float TooltipTownSceneY = -43f;
    private const float TooltipMapSceneY = +43f;
    
    [SerializeField]
    private Style tableStyle;

    private EventReward rewardTemplate;
    private List<EventReward> eventRewards = new List<EventReward>();

    private SlicedBox tooltipBox;
    private TextMeshPro tooltipName;
    private TextMeshPro tooltipDescription;
    private tk2dSprite tooltipBarIcon;
    private tk2dClippedSprite tooltipBarFill;
    private TextMeshPro tooltipBarLabel;
    private GameObject tooltipArrowUp;
    private GameObject tooltipArrowDown;

    private tk2dSprite heroSprite;
    private TextMeshPro heroName;
    private IconAlignment heroRarity;

    private void Awake()
    {
        AssignComponents();
        SetData();
    }

    /* SETUP */
    private void AssignComponents()
    {
        if (rewardTemplate == null)
        {
            rewardTemplate = GeneralUtils.FindComponentInChild<EventReward>(gameObject, "Background/Content/Anchor/EventReward");
            // The template is hidden before SetData clones it, so every clone starts inactive
            // until RefreshData turns on the slots it uses.
            rewardTemplate.gameObject.SetActive(false);
        }
        if (tooltipBox == null)
        {
            tooltipBox = GeneralUtils.FindComponentInChild<SlicedBox>(gameObject, "Background/Content/Anchor/Tooltip");
        }
        if (tooltipName == null)
        {
            tooltipName = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, PathToTooltip + "TopAnchor/Name");
        }
        if (tooltipDescription == null)
        {
            tooltipDescription = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, PathToTooltip + "TopAnchor/Description");
        }
        if (tooltipBarIcon == null)
        {
            tooltipBarIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, PathToTooltip + "TopAnchor/Bar/Icon");
        }
        if (tooltipBarFill == null)
        {
            tooltipBarFill = GeneralUtils.FindComponentInChild<tk2dClippedSprite>(gameObject, PathToTooltip + "TopAnchor/Bar/Fill");
        }
        if (tooltipBarLabel == null)
        {
            tooltipBarLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, PathToTooltip + "TopAnchor/Bar/Label");
        }
        if (tooltipArrowUp == null)
        {
            // The arrows are kept as GameObjects because they are only toggled and moved.
            tooltipArrowUp = transform.FindChild(PathToTooltip + "TopAnchor/Arrow").gameObject;
        }
        if (tooltipArrowDown == null)
        {
            tooltipArrowDown = transform.FindChild(PathToTooltip + "BottomAnchor/Arrow").gameObject;
        }
        if (heroSprite == null)
        {
            heroSprite = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Background/Content/Anchor/Hero");
        }
        if (heroName == null)
        {
            heroName = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Background/Content/Anchor/Hero/Class");
        }
        if (heroRarity == null)
        {
            heroRarity = GeneralUtils.FindComponentInChild<IconAlignment>(gameObject, "Background/Content/Anchor/Hero/Rarity");
        }
    }

    private void SetData()
    {
        float rewardX = RewardStartX;
        for (int i = 0; i < RewardMax; i++)
        {
            // Each clone copies the template's parent, y, z and scale; only x changes from slot to
            // slot.
            GameObject eventRewardGameObject = (GameObject) Instantiate(rewardTemplate.gameObject);
            eventRewardGameObject.transform.SetParent(rewardTemplate.transform.parent);
            eventRewardGameObject.transform.localPosition = new Vector3(rewardX, rewardTemplate.transform.localPosition.y, rewardTemplate.transform.localPosition.z);
            eventRewardGameObject.transform.localScale = rewardTemplate.transform.localScale;
            if (i == 0)
            {
                rewardX += RewardDeltaXLeft;
            }
            else
            {
                rewardX += RewardDeltaXMiddle;
            }
            // List order matches x order, so slot i shows chapter reward i.
            eventRewards.Add(eventRewardGameObject.GetComponent<EventReward>());
        }
    }

    /* REFRESH */
    public void RefreshData(EventDataManager.ChapterData chapterData)
    {
        // The portrait is set on every refresh, from the event's asset data, whether or not the
        // last reward is a hero.
        heroSprite.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(chapterData.EventData.Name), "portraitHero1");
        int itemAmount = BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(chapterData.ItemData.ID);
        EventDataManager.RewardData currentRewardData = null;
        // Scans from the last reward backwards and stops at the first reward the item count meets.
        // currentRewardData ends as the earliest unmet reward after that point. Example:
        // requirements 10, 20, 30 with 15 items set 30, then 20, then stop at 10, leaving 20. It
        // stays null when the last reward is met and ends at reward 0 when none is met.
        for (int i = chapterData.Rewards.Count - 1; i >= 0; i--)
        {
            EventDataManager.RewardData rewardData = chapterData.Rewards[i];
            if (rewardData.Requirement <= itemAmount)
            {
                break;
            }
            else
            {
                currentRewardData = rewardData;
            }
        }
        EventReward currentEventReward = null;
        for (int i = 0; i < eventRewards.Count; i++)
        {
            EventReward eventReward = eventRewards[i];
            if (chapterData.Rewards.Count <= i)
            {
                eventReward.gameObject.SetActive(false);
                continue;
            }
            EventDataManager.RewardData rewardData = chapterData.Rewards[i];
            // Slots before the current reward stay Complete, the matching slot becomes Active and
            // every later slot is Locked. With no current reward, every shown slot is Complete.
            // The match compares references to the entry found above.
            EventReward.State currentState = EventReward.State.Complete;
            if (currentEventReward != null)
            {
                currentState = EventReward.State.Locked;
            }
            else
            {
                if (rewardData == currentRewardData)
                {
                    currentState = EventReward.State.Active;
                    currentEventReward = eventReward;
                }
            }
            // Activating before SetData matters: a clone of the inactive template has not run
            // Awake yet, so its child lookups happen only here.
            eventReward.gameObject.SetActive(true);
            eventReward.SetData(rewardData.Reward, i, currentState);
        }
        bool tooltipPointsToRecent = true;
        tooltipBox.gameObject.SetActive(true);
        // A missing Active slot has two causes. Either every reward is met and the tooltip is
        // hidden, or the unmet reward lies past the ninth slot, so the tooltip sits on the last
        // slot with its arrow hidden.
        if (currentEventReward == null)
        {
            if (currentRewardData == null)
            {
                tooltipBox.gameObject.SetActive(false);
            }
            else
            {
                tooltipPointsToRecent = false;
                currentEventReward = eventRewards[eventRewards.Count - 1];
            }
        }
        if (currentEventReward != null)
        {
            tooltipBox.transform.SetX(currentEventReward.transform.position.x);
            // The box first takes the slot's world x, then is clamped to the allowed range.
            tooltipBox.transform.SetX(Mathf.Clamp(tooltipBox.transform.position.x, TooltipMinimumX, TooltipMaximumX));
            tooltipName.text = currentRewardData.Reward.LocalizedName;
            if (currentRewardData.Reward.RewardType == RewardDataManager.RewardType.Hero)
            {
                // Hero rewards are described by rarity and faction, others by their localized
                // description, with colors removed in both cases.
                tooltipDescription.text = BanditsUtils.RemoveColors(currentRewardData.Reward.HeroData.ClassData.LocalizedRarity + " " + currentRewardData.Reward.HeroData.ClassData.Faction.ToString());
            }
            else
            {
                tooltipDescription.text = BanditsUtils.RemoveColors(currentRewardData.Reward.LocalizedDescription);
            }
            // The current reward's Requirement is always above itemAmount, so the bar never fills.
            // With 15 of 20 items it clips at 0.75 and the label reads 15/20.
            tooltipBarFill.clipTopRight = new Vector2(((float)itemAmount / (float)currentRewardData.Requirement), 1f);
            tooltipBarLabel.SetText("{0}/{1}", (float)itemAmount, (float)currentRewardData.Requirement);
            chapterData.ItemData.SetIcon(tooltipBarIcon, BanditsUtils.IconType.Small);
            // Each style shows only its own arrow, and only when the tooltip points at an Active
            // slot. The arrow uses the slot's unclamped x.
            switch(tableStyle)
            {
                case Style.TownScene:
                {
                    tooltipBox.transform.SetLocalY(TooltipTownSceneY);
                    if (tooltipPointsToRecent)
                    {
                        tooltipArrowUp.SetActive(true);
                    }
                    else
                    {
                        tooltipArrowUp.SetActive(false);
                    }
                    tooltipArrowDown.SetActive(false);
                    tooltipArrowUp.transform.SetX(currentEventReward.transform.position.x);
                }
                break;
                case Style.MapScene:
                {
                    tooltipBox.transform.SetLocalY(TooltipMapSceneY);
                    tooltipArrowUp.SetActive(false);
                    if (tooltipPointsToRecent)
                    {
                        tooltipArrowDown.SetActive(true);
                    }
                    else
                    {
                        tooltipArrowDown.SetActive(false);
                    }
                    tooltipArrowDown.transform.SetX(currentEventReward.transform.position.x);
                }
                break;
            }
        }
        // The hero panel always reads the chapter's last reward. If that reward is not a hero, the
        // name and rarity keep whatever they showed before.
        RewardDataManager.RewardData heroRewardData = chapterData.Rewards[chapterData.Rewards.Count - 1].Reward;
        if (heroRewardData.RewardType == RewardDataManager.RewardType.Hero)
        {
            heroName.text = heroRewardData.HeroData.ClassData.Character.LocalizedName;
            heroRarity.SetData(heroRewardData.HeroData.ClassData.FactionIcon, heroRewardData.HeroData.ClassData.LocalizedRarity, true);
            heroRarity.Label.fontMaterial = BanditsSingleton<FontMaterialManager>.Instance.FindMaterial(heroRewardData.HeroData.ClassData.Rarity);
        }
    }
}
