/*
 * Fills a mastery popup panel with a grid of reward icons for one zone and mastery level, and
 * shows how many of them the player has collected. SetData picks between a compact text-only
 * layout and the reward layout through ToggleReward. For the reward layout it reuses or clones
 * pooled reward objects from a hidden template, lays them out in rows of four, then marks the
 * collected ones from the player's saved profile. StartRewardCollectEffect later updates that same
 * pool and the collectedAmount/totalRewards counter, so SetData has to run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using I2.Loc;
using TMPro;

/// <summary> A pool of MasteryRewards that is used to populate a CampaignMasteryPopup. </summary>
public class MasteryRewardPool : BanditsBehaviour
{
    #region Constants

    /// <summary>
    /// Upper bound for the displayed reward total; SetData clamps totalRewards to this when the
    /// mastery entries ask for more.
    /// </summary>
    private const int TotalRewards                                  =  16;

    #endregion

    #region Static Properties

    /// <summary>
    /// Local Y of this panel in the reward layout, while NoRewardY is its Y in the text-only
    /// layout; their difference of 22 also drives the Bronze shift of the cleared badge.
    /// </summary>
    private static float RewardY                    { get; } = -18f;
    private static float NoRewardY                  { get; } =   4f;
    /// <summary>
    /// Position of the first grid cell; DeltaPosition is the step between columns on x and between
    /// rows on y, downward.
    /// </summary>
    private static Vector3 StartPosition            { get; } = new Vector3(15f, -17f, 0f);
    private static Vector3 DeltaPosition            { get; } = new Vector3(21f, -21f, 0f);

    #endregion

    #region Private Properties

    private SlicedBox slicedBox                         { get; set; }
    private MasteryReward rewardTemplate                { get; set; }
    private GameObject clearedRoot                      { get; set; }
    private IconAlignment keysRemaining                 { get; set; }
    private TextMeshPro header                          { get; set; }
    private TextMeshPro description                     { get; set; }
    /// <summary>
    /// Original local Y of the cleared badge, captured once in AssignComponents so later placements
    /// start from a fixed base instead of adding up.
    /// </summary>
    private float clearedRootYCache                     { get; set; }

    private List<MasteryReward> rewardPool              { get; set; } = new List<MasteryReward>();
    /// <summary>
    /// For each reward ID, how many collected copies are still waiting to be assigned to pool
    /// entries while SetData marks rewards.
    /// </summary>
    private Dictionary<int, int> collectedRewardsDictionary { get; set; } = new Dictionary<int, int>();

    private int collectedAmount                         { get; set; }
    private int totalRewards                            { get; set; }

    #endregion


    #region Unity

    private void Awake()
    {
        AssignComponents();
    }

    private void Start()
    {
        // The template serves only as a clone source and is hidden here; clones are switched on
        // explicitly when they are created and laid out.
        rewardTemplate.gameObject.SetActive(false);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Each lookup runs only while its field is null, so repeated calls keep the references already
    /// found.
    /// </summary>
    private void AssignComponents()
    {
        if (slicedBox == null)
        {
            slicedBox = GetComponent<SlicedBox>();
        }
        if (rewardTemplate == null)
        {
            rewardTemplate = GeneralUtils.FindComponentInChild<MasteryReward>(gameObject, "Background/Content/UpperLeft/Reward");
        }
        if (clearedRoot == null)
        {
            clearedRoot = transform.FindChild("Background/Content/Cleared").gameObject;
            clearedRootYCache = clearedRoot.transform.localPosition.y;
        }
        if (keysRemaining == null)
        {
            keysRemaining = GeneralUtils.FindComponentInChild<IconAlignment>(gameObject, "Background/Content/LowerCenter/Keys");
        }
        if (header == null)
        {
            header = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Background/Content/UpperCenter/Header");
        }
        if (description == null)
        {
            description = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Background/Content/UpperCenter/Description");
        }
    }

    /// <summary> Pass the information of a given zone and mastery, and generate the appropriate fields for rewards to be collected by the player. </summary>
    public void SetData(ZoneDataManager.ZoneData zoneData, ZoneDataManager.Mastery masteryType)
    {
        // Build the list of rewards for the zone or mastery
        switch (masteryType)
        {
            // Mastery.All has nothing to show, so the panel is left as it is.
            case ZoneDataManager.Mastery.All:
                return;
            case ZoneDataManager.Mastery.Bronze:
                // Bronze gets the text-only layout with the cleared badge shown, and the badge's
                // local Y becomes clearedRootYCache - (4 - (-18)), which is clearedRootYCache -
                // 22.
                ToggleReward(false);
                description.text = ScriptLocalization.Get("Map/MasteryRewardBoxNormal", false);
                clearedRoot.gameObject.SetActive(true);
                clearedRoot.transform.SetLocalY(clearedRootYCache - (NoRewardY - RewardY));
                return;
        }

        var regionData = zoneData.FindRegion(1);
        ToggleReward(true);

        var masteryData = zoneData.FindMasteries(masteryType);
        // Sums Amount over all mastery entries, so entries of 3 and 5 give 8; this becomes the
        // denominator of the keys counter.
        totalRewards = 0;
        for (int i = 0; i < masteryData.Count; i++)
        {
            totalRewards += masteryData[i].Amount;
        }
        if (totalRewards > TotalRewards)
        {
            DisableLogging.Logger.LogWarning("MasteryRewardPool::SetData(List<ZoneDataManager.MasteryData>): More mastery rewards than the pool supports.");
            totalRewards = TotalRewards;
        }

        // Initialize the mastery rewards to all be sent to the player
        int totalCount = 0;
        // Each unit of Amount gets its own reward object. Pool slots are reused in order, and the
        // pool grows only when totalCount reaches its size, so objects are kept between calls
        // rather than destroyed.
        for (int i = 0; i < masteryData.Count; i++)
        {
            var currentMastery = masteryData[i];
            for (int j = 0; j < currentMastery.Amount; j++)
            {
                MasteryReward newReward = null;
                if (totalCount >= rewardPool.Count)
                {
                    // Need to create a new reward, cloned off of the reward template
                    var newRewardObject = (GameObject)Instantiate(rewardTemplate.gameObject);
                    newRewardObject.SetActive(true);
                    // Parenting the clone under the template's parent puts it in the same local
                    // space that StartPosition is measured in.
                    newRewardObject.transform.parent = rewardTemplate.transform.parent;
                    newReward = newRewardObject.GetComponent<MasteryReward>();
                    rewardPool.Add(newReward);
                }
                else
                {
                    newReward = rewardPool[totalCount];
                }

                newReward.SetData(currentMastery);
                // Every reused reward is reset to uncollected here, and collected state is
                // reapplied from the profile further down.
                newReward.SetCollected(false);

                totalCount++;
            }
        }

        // Arrange rewards in 4x4 grid and disable leftover rewards
        float deltaX = 0f;
        float deltaY = 0f;
        // Entries at or beyond totalCount are left over from an earlier, larger call and are
        // hidden. Active entries fill rows of four: i=0 sits at (15,-17), i=3 at (78,-17), and i=4
        // wraps to (15,-38).
        for (int i = 0; i < rewardPool.Count; i++)
        {
            if (i >= totalCount)
            {
                rewardPool[i].gameObject.SetActive(false);
            }
            else
            {
                rewardPool[i].gameObject.SetActive(true);
                rewardPool[i].transform.localPosition = new Vector3(StartPosition.x + deltaX, StartPosition.y + deltaY, StartPosition.z);
                deltaX += DeltaPosition.x;

                if ((i + 1) % 4 == 0)
                {
                    deltaY += DeltaPosition.y;
                    deltaX = 0f;
                }
            }
        }

        // Update based on collected rewards
        ReadOnlyCollection<MasteryRewardProfile> collectedRewards = BanditsSingleton<PlayerManager>.Instance.FindMasteryRewards(zoneData.ID, masteryType);
        // The dictionary is reused across calls, so it is cleared first; Dictionary.Add throws if
        // collectedRewards holds the same RewardID twice.
        collectedRewardsDictionary.Clear();
        for (int i = 0; i < collectedRewards.Count; i++)
        {
            collectedRewardsDictionary.Add(collectedRewards[i].RewardID, collectedRewards[i].AmountCollected);
        }

        collectedAmount = 0;
        // Each pool entry whose reward ID still has collected copies left uses up one of them. If
        // ID 7 was collected twice and three entries carry ID 7, the first two are marked. When
        // nothing has been collected, the loop stops at once.
        for (int i = 0; i < rewardPool.Count; i++)
        {
            if (collectedRewards.Count > 0)
            {
                var currentReward = rewardPool[i];
                if (collectedRewardsDictionary.ContainsKey(currentReward.MasteryData.ID) &&
                    collectedRewardsDictionary[currentReward.MasteryData.ID] > 0)
                {
                    collectedRewardsDictionary[currentReward.MasteryData.ID]--;
                    currentReward.SetCollected(true);
                    collectedAmount++;
                }
            }
            else
            {
                break;
            }
        }

        // While some rewards are still uncollected, the keys counter shows text such as "3/8";
        // otherwise the counter is hidden and the cleared badge is shown at its cached Y.
        if (collectedAmount < totalRewards)
        {
            keysRemaining.gameObject.SetActive(true);
            clearedRoot.SetActive(false);

            keysRemaining.SetData("keyMedium", collectedAmount.ToString() + "/" + totalRewards, true);
        }
        else
        {
            keysRemaining.gameObject.SetActive(false);
            clearedRoot.SetActive(true);
            clearedRoot.transform.SetLocalY(clearedRootYCache);
        }
    }

    /// <summary> Toggles between showing rewards and not showing rewards in the popup. Because some mastery levels do not have rewards to display, the text in the
    /// popup needs to be reorganized as well as the text itself. </summary>
    private void ToggleReward(bool showRewards)
    {
        // The reward layout shows the header, sets the box height to 100 and places the panel at
        // RewardY. The text-only layout shows the description, sets the height to 55, moves to
        // NoRewardY and hides the counter and badge; SetData's Bronze branch re-shows the badge
        // afterwards.
        if (showRewards)
        {
            description.gameObject.SetActive(false);
            header.gameObject.SetActive(true);
            slicedBox.Height = 100;
            transform.SetLocalY(RewardY);
        }
        else
        {
            description.gameObject.SetActive(true);
            header.gameObject.SetActive(false);
            keysRemaining.gameObject.SetActive(false);
            clearedRoot.SetActive(false);
            slicedBox.Height = 55;
            transform.SetLocalY(NoRewardY);
        }
    }

    #endregion

    #region Public Methods

    /// <summary> Begins collecting the given reward. Marks the matching reward as collected and updates the collected amount text. </summary>
    public void StartRewardCollectEffect(RewardDataManager.RewardData rewardData)
    {
        // The counter rises first. Find then picks the first uncollected pool entry whose reward
        // equals rewardData, so identical rewards are marked in grid order.
        collectedAmount++;

        var matchingReward = rewardPool.Find(x => x.MasteryData.Reward == rewardData && !x.Collected);
        matchingReward.SetCollected(true);
        keysRemaining.SetData("keyMedium", collectedAmount.ToString() + "/" + totalRewards, true);
    }

    #endregion
}
