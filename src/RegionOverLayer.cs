/*
 * Runs the end-of-region screen: ShowLayer works out and delivers every reward for the region just
 * cleared, then queues those rewards for display. HandleButtonClick shows them one page per call,
 * in a fixed order: treasures, then mastery rewards, then the zone grand prize, then a transition
 * back to town. The first call comes from the header banner's "present" animation event, and later
 * calls come from outside. Two RewardResource pages take turns: SlideInTreasure tweens the old
 * page out and the new one in, and OnPageClick plays the chest-open on whichever page is current.
 * The treasure queue, the mastery queue, currentMasteryReward and zoneGrandPrize are all filled by
 * ShowLayer and drained by HandleButtonClick.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Spine;
using TMPro;
using Holoville.HOTween;

/// <summary>
/// Region Over layer.
/// </summary>
public class RegionOverLayer : BanditsSceneSingleton<RegionOverLayer>
{
    #region Constants and Private
    /// <summary>
    /// Off-screen x positions for pages. A new page always enters from RightX, and treasure pages
    /// leave toward LeftX.
    /// </summary>
    private const float LeftX        = -500.0f;
    private const float RightX       = 500.0f;
    private const float SlideTime    = 0.5f;
    #endregion
    #region Data

    /// <summary>
    /// Pairs a delivered reward with the chest type it came from, so the page can choose the common
    /// or rare chest skin.
    /// </summary>
    private class TreasureReward
    {
        public RewardDataManager.RewardData RewardData;
        public ZoneDataManager.Treasure Treasure;
    }

    #endregion
    #region Variables


    /// <summary>
    /// The resource page a.
    /// </summary>
    private RewardResource resourcePageA = null;


    /// <summary>
    /// The resource page B.
    /// </summary>
    private RewardResource resourcePageB = null;

    /// <summary>
    /// The headers animation.
    /// </summary>
    private SkeletonAnimation headerAnimation = null;

    /// <summary>
    /// The title.
    /// </summary>
    private TextMeshPro title = null;

    /// <summary>
    /// The mastery reward prizes.
    /// </summary>
    private GameObject masteryRewardPrizes = null;

    /// <summary>
    /// The mastery reward pool.
    /// </summary>
    private MasteryRewardPool masteryRewardPool = null;

    /// <summary>
    /// The mastery grand prize.
    /// </summary>
    private MasteryGrandPrize masteryGrandPrize = null;

    /// <summary>
    /// The fsm.
    /// </summary>
    private PlayMakerFSM fsm = null;

    /// <summary>
    /// The zone heads up display.
    /// </summary>
    public GameObject ZoneHUD = null;

    /// <summary>
    /// The current page.
    /// </summary>
    private RewardPage currentPage = null;

    /// <summary>
    /// The treasures.
    /// </summary>
    private Queue<TreasureReward> treasureRewards = new Queue<TreasureReward>();

    /// <summary>
    /// Mastery rewards.
    /// </summary>
    private Queue<RewardDataManager.RewardData> masteryRewards = new Queue<RewardDataManager.RewardData>();

    /// <summary>
    /// The currently showing mastery reward.
    /// </summary>
    private RewardDataManager.RewardData currentMasteryReward = null;

    /// <summary>
    /// Checks if zone's grand prize has been shown.
    /// </summary>
    private bool zoneGrandPrize = false;

    /// <summary>
    /// Next slide out position.
    /// </summary>
    private float nextSlideOut = 0;
    #endregion

    #region Functions
    
    /// <summary>
    /// Raises the created event
    /// </summary>
    protected override void Init()
    {
        // The layer is hidden right after setup and only appears when ShowLayer activates it.
        base.Init();
        AssignComponents();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Assign Components
    /// </summary>
    private void AssignComponents()
    {
        // Each lookup runs only while its field is still null, so a reference that is already
        // assigned is kept and repeated calls are harmless.
        if (resourcePageA == null)
        {
            resourcePageA = GeneralUtils.FindComponentInChild<RewardResource>(gameObject, "ResourceA");
        }

        if (resourcePageB == null)
        {
            resourcePageB = GeneralUtils.FindComponentInChild<RewardResource>(gameObject, "ResourceB");
        }

        if (headerAnimation == null)
        {
            headerAnimation = GeneralUtils.FindComponentInChild<SkeletonAnimation>(gameObject, "Header");
        }

        if (title == null)
        {
            title = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Header/Wood/Header");
        }

        if (masteryRewardPrizes == null)
        {
            // Mastery pool and grand-prize widgets live under this object, and HandleButtonClick
            // moves the whole group with tweens.
            masteryRewardPrizes = transform.FindChild("MasteryRewardPrizes").gameObject;
        }

        if (masteryRewardPool == null)
        {
            masteryRewardPool = GeneralUtils.FindComponentInChild<MasteryRewardPool>(gameObject, "MasteryRewardPrizes/MasteryRewardPool");
        }

        if (masteryGrandPrize == null)
        {
            masteryGrandPrize = GeneralUtils.FindComponentInChild<MasteryGrandPrize>(gameObject, "MasteryRewardPrizes/MasteryGrandPrize");
        }

        if (fsm == null)
        {
            fsm = GetComponent<PlayMakerFSM>();
        }
    }

    /// <summary>
    /// Show layer on screen.
    /// </summary>

    public void ShowLayer()
    {
        // Activating the layer has to happen first so its children are live before the backdrop
        // and rewards are set up.
        gameObject.SetActive(true);
        ZoneHUD.SetActive(false);

        // Pushes a menu backdrop one unit behind this layer on its render layer.
        // HandleFadeComplete pops it after the exit transition.
        Backdrop.Instance.PushState(Backdrop.StateType.Menu, transform.position.z + 1, gameObject.layer, null);
        S13Audio.AudioManager.Instance.InvokeEvent("evt_region_over_appear", 0f);

        // This has to be read before CompleteRegion below marks the region complete; afterwards it
        // would always be false. It also decides which gem-drop chance applies later.
        bool isFirstTimeClear = !BanditsSingleton<PlayerManager>.Instance.IsRegionComplete(BanditsSingleton<GameManager>.Instance.Region, BanditsSingleton<GameManager>.Instance.CurrentMastery);
        if (isFirstTimeClear)
        {
            BanditsSingleton<PlayerManager>.Instance.AddNotificationIcon("Campaign");

            // TownStoryEx is set only when the region has a town story and the run is at mastery
            // None.
            if (!string.IsNullOrEmpty(BanditsSingleton<GameManager>.Instance.Region.TownStory) && BanditsSingleton<GameManager>.Instance.CurrentMastery == ZoneDataManager.Mastery.None)
            {
                // No normal King's Path story line; Use Special or Event story line instead.
                BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx = BanditsSingleton<GameManager>.Instance.Region.TownStory;
            }

            // If we are in the last region of the zone, unlock the RatePopup
            if (BanditsSingleton<GameManager>.Instance.Region.ID == BanditsSingleton<GameManager>.Instance.Zone.FindRegion(BanditsSingleton<GameManager>.Instance.Zone.ZoneRegions.Count).ID &&
                BanditsSingleton<GameManager>.Instance.Zone.ZoneType == ZoneDataManager.ZoneType.Campaign &&
                !BanditsSingleton<PlayerManager>.Instance.FindFlag("RatePopupComplete"))
            {
                // The flag is raised only for the campaign zone's final region and only while
                // RatePopupComplete has not been set.
                BanditsSingleton<PlayerManager>.Instance.SetFlag("RatePopupShow", true);
            }
        }

        // Handle treasures
        BanditsSingleton<PlayerManager>.Instance.CompleteRegion(BanditsSingleton<GameManager>.Instance.Region, BanditsSingleton<GameManager>.Instance.CurrentMastery);
        // From here on, the collected treasures in the player's region progress are turned into
        // regionRewards. regionRewardTreasures is kept parallel to it, one chest type per reward.
        treasureRewards.Clear();
        int numberOfKeys = 0;
        int equipmentFinderIndex = -1;

        // Parsing with the invariant culture means the configured value always uses '.' as the
        // decimal separator, whatever the device locale.
        float gemDiminish = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("GemDiminishing"), CultureInfo.InvariantCulture);
        List<RewardDataManager.RewardData> regionRewards = new List<RewardDataManager.RewardData>();
        List<ZoneDataManager.Treasure> regionRewardTreasures = new List<ZoneDataManager.Treasure>();
        
        ZoneDataManager.ZoneData currentZone = BanditsSingleton<GameManager>.Instance.Zone;
        List<ZoneDataManager.TreasureData> treasureDatas = new List<ZoneDataManager.TreasureData>();
        // Only treasures for the current mastery or for Mastery.All take part. Each one is rebuilt
        // as a new TreasureData, so the drop-chance changes made below touch these objects and not
        // the entries in currentZone.ZoneTreasures.
        for (int i = 0; i < currentZone.ZoneTreasures.Count; i++)
        {
            ZoneDataManager.TreasureData treasureData = currentZone.ZoneTreasures[i];
            if (treasureData.Mastery == BanditsSingleton<GameManager>.Instance.CurrentMastery || 
                treasureData.Mastery == ZoneDataManager.Mastery.All)
            {
                ZoneDataManager.TreasureData anotherTreasureData = new ZoneDataManager.TreasureData(treasureData.ID, treasureData.Treasure, treasureData.Mastery, treasureData.RewardData, null, treasureData.DropChance);
                treasureDatas.Add(anotherTreasureData);
            }
        }

        // Percentage chance of finding equipment in a common chest
        float[] commonEquipmentRarityWeights = new float[3];
        // Weights for index 0 to 2 of the common-chest rarity roll. An index k is later cast to
        // Rarity k+1.
        commonEquipmentRarityWeights[0] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentChanceCommon"), CultureInfo.InvariantCulture);
        commonEquipmentRarityWeights[1] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentChanceUncommon"), CultureInfo.InvariantCulture);
        commonEquipmentRarityWeights[2] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentChanceRare"), CultureInfo.InvariantCulture);

        // Percentage chance of finding equipment in a rare chest (Rare, Epic, Mythical)
        float[] rareEquipmentRarityWeights = new float[5];
        // Rare chests reuse the rarity indices but zero the first two weights. Only weights 2 to 4
        // carry values.
        rareEquipmentRarityWeights[0] = 0.0f;
        rareEquipmentRarityWeights[1] = 0.0f;
        rareEquipmentRarityWeights[2] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentChanceRare"), CultureInfo.InvariantCulture);
        rareEquipmentRarityWeights[3] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentChanceEpic"), CultureInfo.InvariantCulture);
        rareEquipmentRarityWeights[4] = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentChanceMythical"), CultureInfo.InvariantCulture);
        int equipmentLevelDelta = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("EquipmentLevelDelta"));
        int playerLevel = 0;
        // playerLevel is the centre of the equipment level window: playerLevel ±
        // equipmentLevelDelta.
        if (BanditsSingleton<GameManager>.Instance.IsCurrentEventZone)
        {           
            playerLevel = EventDataManager.CalculateLevelOffset(BanditsSingleton<GameManager>.Instance.CurrentMastery);
        } else {
            // LevelBoostPerMastery is indexed by the numeric value of the current mastery.
            playerLevel = BanditsSingleton<GameManager>.Instance.Region.LevelBoostPerMastery[(int)BanditsSingleton<GameManager>.Instance.CurrentMastery];
        }
        
        // Each collected treasure falls into one of three cases: a key is counted, an ID of 0
        // triggers a weighted roll over the zone's treasures, and any other ID is looked up
        // directly as a reward.
        for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCollectedTreasures.Count; i++)
        {
            RegionProgress.CollectedTreasure treasureData = BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCollectedTreasures[i];
            if (treasureData.Type == ZoneDataManager.Treasure.Key)
            {
                // Count the number of keys collected, and combine them at the end, for a bigger reward.
                numberOfKeys++;
            } else if (treasureData.ID == 0) {
                // This means the treasure did not result in any reward. Grab one from the zone randomly. 
                float currentRate = 0;
                // The roll walks only the entries whose chest type matches, adding up their
                // DropChance. For example, with a roll of 30 and matching drops of 20 then 50: 30
                // > 0+20, so the rate becomes 20; then 30 <= 20+50, so the second entry is picked.
                // Entries of other chest types neither match nor add to the rate.
                float randomChance = UnityEngine.Random.Range(0.0f, 100.0f);
                for (int j = 0; j < treasureDatas.Count; j++)
                {
                    if (treasureDatas[j].Treasure == treasureData.Type)
                    {
                        if (randomChance <= currentRate + treasureDatas[j].DropChance)
                        {
                            // Only an equipment reward with no fixed EquipmentData is rolled here;
                            // every other reward is used as it stands.
                            if (treasureDatas[j].RewardData.RewardType == RewardDataManager.RewardType.Equipment && treasureDatas[j].RewardData.EquipmentData == null)
                            {
                                // Calculate equipment reward for this treasure.
                                float[] weights = null;
                                
                                if (treasureDatas[j].Treasure == ZoneDataManager.Treasure.Normal)
                                {
                                    weights = commonEquipmentRarityWeights;
                                } else {
                                    weights = rareEquipmentRarityWeights;
                                }

                                // Samples a rarity index weighted by the array, from 0 to
                                // Length-1.
                                DiscreteFinitePDF equipmentWeights = new DiscreteFinitePDF(0, weights.Length - 1, weights);
                                int equipmentToFind = equipmentWeights.Sample();
                                bool found = true;
                                
                                // Counts down from the sampled index until RandomEquipment returns
                                // an item within the level window. A sample of 3 tries rarities 4,
                                // 3, 2 and 1 in turn. If none is found, nothing is added for this
                                // treasure.
                                for (int k = equipmentToFind; k >= 0; k--)
                                {
                                    CharacterDataManager.Rarity rarity = (CharacterDataManager.Rarity)(k + 1);
                                    EquipmentDataManager.EquipmentItemData equipment = BanditsSingleton<EquipmentDataManager>.Instance.RandomEquipment(rarity, (playerLevel - equipmentLevelDelta), (playerLevel + equipmentLevelDelta), true);
                                    if (equipment != null)
                                    {
                                        // The reward is cloned under the chosen equipment's name,
                                        // so the shared zone reward data is left unchanged.
                                        regionRewards.Add(BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone(treasureDatas[j].RewardData, equipment.Name, true));
                                        found = false;
                                        break;
                                    }
                                }
                                
                                if (found)
                                {
                                    DisableLogging.Logger.LogWarning("RegionOverLayer::ShowLayer(void): No equipment found for this region.");
                                }
                            } else {
                                regionRewards.Add(treasureDatas[j].RewardData);
                            }

                            // Marks the first reward produced by the random roll. It becomes the
                            // slot that an emerald drop may replace below.
                            if (equipmentFinderIndex == -1)
                            {
                                equipmentFinderIndex = regionRewards.Count - 1;
                            }

                            // When a hero item is picked, every hero entry's chance is scaled down
                            // by gemDiminish and the amount removed is spread over the non-hero
                            // entries. Later rolls in this same call see the new odds.
                            if (treasureDatas[j].RewardData.RewardType == RewardDataManager.RewardType.Item && treasureDatas[j].RewardData.ItemData.Type == ItemDataManager.Type.Hero)
                            {
                                // if the chest has a hero, the chances of the hero are being reduced by the second
                                float totalHeroDrop = 0f;
                                int heroDropCount = 0;

                                for (int k = 0; k < treasureDatas.Count; k++)
                                {
                                    if (treasureDatas[k].RewardData.RewardType == RewardDataManager.RewardType.Item && treasureDatas[k].RewardData.ItemData.Type == ItemDataManager.Type.Hero)
                                    {
                                        float oldDrop = treasureDatas[k].DropChance;
                                        // Example: with gemDiminish 0.5, a hero drop of 10 becomes
                                        // 5, which adds 5 to totalHeroDrop.
                                        treasureDatas[k].DropChance *= gemDiminish;
                                        totalHeroDrop += oldDrop - treasureDatas[k].DropChance;
                                    }
                                    else
                                    {
                                        // Although named for heroes, this counts the non-hero
                                        // entries, which are the ones that receive the removed
                                        // chance.
                                        heroDropCount++;
                                    }
                                }

                                // Example: 5 removed and 4 non-hero entries gives 1.25 added to
                                // each. Entries of every chest type receive a share.
                                float toOthers = totalHeroDrop / heroDropCount;

                                for (int k = 0; k < treasureDatas.Count; k++)
                                {
                                    if (treasureDatas[k].RewardData.RewardType == RewardDataManager.RewardType.Item && treasureDatas[k].RewardData.ItemData.Type == ItemDataManager.Type.Hero)
                                    {
                                        continue;
                                    }

                                    treasureDatas[k].DropChance += toOthers;
                                }
                            }
                            // Stops after the first matching pick, so each collected treasure
                            // yields at most one reward.
                            break;
                        }
                        currentRate = currentRate + treasureDatas[j].DropChance;
                    }
                
                    // Reached on the last entry only when the loop has made no pick, and then logs
                    // a warning. An empty treasureDatas logs nothing.
                    if (j + 1 == treasureDatas.Count)
                    {
                        DisableLogging.Logger.LogWarning("RegionOverLayer::ShowLayer(void): Treasure did not result in a valid reward.");
                    }
                }
            }
            else
            {
                // A treasure with a preset ID maps straight to that reward.
                RewardDataManager.RewardData reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(treasureData.ID);
                regionRewards.Add(reward);
            }
            // Pads the chest-type list to the length of regionRewards, so index i in both lists
            // refers to the same reward. Keys, and rolls that found no equipment, add no reward
            // and so add no entry.
            while (regionRewardTreasures.Count < regionRewards.Count)
            {
                regionRewardTreasures.Add(treasureData.Type);
            }
        }

        // The emerald chance applies only when at least one reward came from the random zone roll.
        if (equipmentFinderIndex >= 0)
        {
            // Give chance of gemerald here.
            float gemDropChance = UnityEngine.Random.Range(0.0f, 100.0f);

            bool found = false;
            float gemOneDrop = 0;
            if (isFirstTimeClear)
            {
                // First clears and repeat clears read separate configured chances, both on the
                // same 0 to 100 scale as the roll.
                gemOneDrop = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("GemOneDrop"), CultureInfo.InvariantCulture);
            }
            else
            {
                gemOneDrop = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("GemOneDropRepeated"), CultureInfo.InvariantCulture);
            }
            if (gemDropChance < gemOneDrop)
            {
                for (int i = 0; i < regionRewards.Count; i++)
                {
                    if (regionRewards[i].RewardType == RewardDataManager.RewardType.Item && regionRewards[i].ItemData.Type == ItemDataManager.Type.Hero)
                    {
                        found = true;
                        break;
                    }
                }

                // The emerald replaces the marked reward only when no hero item is among this
                // region's rewards. The slot keeps its original chest type.
                if (!found)
                {
                    regionRewards[equipmentFinderIndex] = BanditsSingleton<RewardDataManager>.Instance.FindReward("Emerald");
                }
            }
        }

        if (numberOfKeys > 0)
        {
            // Set up masteries rewards pool.
            masteryRewardPool.SetData(currentZone, BanditsSingleton<GameManager>.Instance.CurrentMastery);
            // Keys unlock mastery rewards for this zone and mastery, and the pool and grand-prize
            // widgets are primed here for the reward pages.
            masteryGrandPrize.SetData(currentZone);
            
            // Go through region masteries and collect potential mastery rewards
            List<ZoneDataManager.MasteryData> masteryDatas = currentZone.FindMasteries(BanditsSingleton<GameManager>.Instance.CurrentMastery);
            List<ZoneDataManager.MasteryData> potentialMasteryRewards = new List<ZoneDataManager.MasteryData>();
            for (int i = 0; i < masteryDatas.Count; i++)
            {
                ZoneDataManager.MasteryData masteryData = masteryDatas[i];

                // Each mastery reward is added Amount times, so a reward with Amount 3 fills three
                // slots.
                for (int k = 0; k < masteryData.Amount; k++)
                {
                    potentialMasteryRewards.Add(masteryData);
                }
            }
            
            // Remove rewards that were already collected.
            IList<MasteryRewardProfile> masteryRewardProfiles = BanditsSingleton<PlayerManager>.Instance.FindMasteryRewards(currentZone.ID, BanditsSingleton<GameManager>.Instance.CurrentMastery);
            for (int i = 0; i < masteryRewardProfiles.Count; i++)
            {
                MasteryRewardProfile masteryRewardProfile = masteryRewardProfiles[i];
                // List.Remove takes out one matching entry per call, so an AmountCollected of 2
                // removes two copies.
                ZoneDataManager.MasteryData masteryData = masteryDatas.Find(x => x.ID == masteryRewardProfile.RewardID);
                for (int j = 0; j < masteryRewardProfile.AmountCollected; j++)
                {
                    potentialMasteryRewards.Remove(masteryData);
                }
            }
            
            // Figure out if this is the last mastery reward in zone -- implies we have completed every mastery rewards for the highest mastery.
            int masteryRewardsLeft = BanditsSingleton<PlayerManager>.Instance.CalculateMasteryRewardsLeft(currentZone.ID, ZoneDataManager.Mastery.Silver) +
                BanditsSingleton<PlayerManager>.Instance.CalculateMasteryRewardsLeft(currentZone.ID, ZoneDataManager.Mastery.Gold) +
                BanditsSingleton<PlayerManager>.Instance.CalculateMasteryRewardsLeft(currentZone.ID, ZoneDataManager.Mastery.Champion);
            // The grand prize is delivered when the remaining Silver, Gold and Champion rewards
            // equal exactly what is left for the current mastery, and the keys are enough to take
            // them all. Example: left counts of 0, 0 and 3, 3 potential rewards and 3 keys.
            if (masteryRewardsLeft > 0 && masteryRewardsLeft == potentialMasteryRewards.Count && numberOfKeys >= potentialMasteryRewards.Count)
            {
                zoneGrandPrize = true;
                // Deliver zone's grand prize ('kill all bosses' reward)
                PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord("Receive Mastery Grand Prize", "Area Complete", PlayerManager.TransactionRecord.AcquireType.Earned, true);
                currentZone.Reward.DeliverReward(transaction, currentZone.LocalizedName);
            }
            
            // Assign region a mastery reward if we collected keys and set them up.
            while (numberOfKeys > 0 && potentialMasteryRewards.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, so any remaining slot can be
                // picked.
                ZoneDataManager.MasteryData masteryReward = potentialMasteryRewards[UnityEngine.Random.Range(0, potentialMasteryRewards.Count)];
                PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord("Receive Mastery Reward", "Area Complete", PlayerManager.TransactionRecord.AcquireType.Earned, true);
                masteryReward.Reward.DeliverReward(transaction, BanditsSingleton<GameManager>.Instance.Region.LocalizedName);
                masteryRewards.Enqueue(masteryReward.Reward);
                // Recording the reward in the profile keeps it out of the potential list on later
                // clears.
                BanditsSingleton<PlayerManager>.Instance.AddMasteryReward(currentZone.ID, BanditsSingleton<GameManager>.Instance.CurrentMastery, masteryReward.ID);
                potentialMasteryRewards.Remove(masteryReward);
                numberOfKeys--;
            }
        }

        // Deliver treasure rewards
        for (int i = 0; i < regionRewards.Count; i++)
        {
            // Rewards are delivered now, before any page is shown, so pages only display results
            // that are already granted.
            PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord("Receive Reward", "Area Complete", PlayerManager.TransactionRecord.AcquireType.Earned, true);
            regionRewards[i].DeliverReward(transaction, BanditsSingleton<GameManager>.Instance.Region.LocalizedName);

            TreasureReward treasureReward = new TreasureReward();
            // regionRewardTreasures[i] lines up with regionRewards[i] because of the padding loop
            // above.
            treasureReward.Treasure = regionRewardTreasures[i];
            treasureReward.RewardData = regionRewards[i];
            treasureRewards.Enqueue(treasureReward);
        }

        // Handle Event zone data
        EventDataManager.ChapterData chapterInfo = BanditsSingleton<GameManager>.Instance.CurrentChapter;
        if (chapterInfo != null && chapterInfo.Type == EventDataManager.ChapterType.Event)
        {
            // Moves the event chapter to its next region and wraps around. Example: with 5
            // regions, region 5 becomes 6 and then resets to 1.
            BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentRegion += 1;
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentRegion > chapterInfo.ZoneData.ZoneRegions.Count)
            {
                BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentRegion = 1;
            }
            BanditsSingleton<PlayerManager>.Instance.Save();
        }

        // This has to follow the treasure loop, because that loop reads the collected treasures
        // this call clears.
        BanditsSingleton<PlayerManager>.Instance.ResetRegionProgress(); // Reset region progress back to 0
        BanditsSingleton<PlayerManager>.Instance.CheckForMasteryUnlock(BanditsSingleton<GameManager>.Instance.Zone.ID, BanditsSingleton<GameManager>.Instance.Region.ID, BanditsSingleton<GameManager>.Instance.CurrentMastery); // Check if region has mastery to unlock.
        BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("CompleteRegion", BanditsSingleton<GameManager>.Instance.Region.Name, 1);
        BanditsSingleton<PlayerManager>.Instance.Save();

        // With no current page, the first SlideInTreasure has nothing to slide out and starts with
        // page A.
        currentPage = null;
        // Unsubscribed in OnBannerEvent once the banner reaches its "present" event, which then
        // shows the first reward page.
        headerAnimation.state.Event += OnBannerEvent;
        // The title stays transparent until ShowTitle runs 0.33 seconds later, which is called by
        // name through Invoke.
        title.color = new Color(title.color.r, title.color.g, title.color.b, 0.0f);
        headerAnimation.AnimationName = "banner";

        Invoke("ShowTitle", 0.33f);
    }

    /// <summary>
    /// Shows the title.
    /// </summary>
    private void ShowTitle()
    {
        title.color = new Color(title.color.r, title.color.g, title.color.b, 1.0f);
    }
    
    /// <summary>
    /// Raises the banner event event.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="trackIndex">Track index.</param>
    /// <param name="e">The event.</param>
    private void OnBannerEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("present"))
        {
            // Unsubscribing before acting makes this fire once per ShowLayer.
            headerAnimation.state.Event -= OnBannerEvent;
            HandleButtonClick();
        }
    }

    /// <summary>
    /// Slides the in treasure.
    /// </summary>
    /// <param name="treasureType">Treasure type.</param>
    /// <param name="rewardData">Reward data.</param>
    /// <param name="slideToPosition">Slide to this specific position.</param>
    /// <param name="slideOutPosition">Slide out to this specific position.</param>
    /// <param name="hasNext">Check if this page has a successor to show.</param>
    private void SlideInTreasure(ZoneDataManager.Treasure treasureType, RewardDataManager.RewardData rewardData, bool hasNext, float slideToPosition, float slideOutPosition)
    {
        if (currentPage != null)
        {
            // The outgoing page moves to nextSlideOut, the exit position that was passed in when
            // it came in, not the one passed in now.
            HOTween.To(currentPage.transform, 0.5f,
                                    new TweenParms().AutoKill(true)
                                    .Ease(EaseType.EaseOutExpo)
                                    .Prop("localPosition", new Vector3(nextSlideOut, currentPage.transform.localPosition.y, currentPage.transform.localPosition.z)));
        }

        nextSlideOut = slideOutPosition;
        // Alternates between the two pages so the outgoing and incoming pages can animate at the
        // same time. The sequence is A, B, A, and so on.
        if (currentPage == null || currentPage == resourcePageB)
        {
            currentPage = resourcePageA;
        }
        else
        {
            currentPage = resourcePageB;
        }
        // currentPage is declared as RewardPage, and SetData exists only on RewardResource.
        RewardResource page = currentPage as RewardResource;
        page.SetData(treasureType, rewardData, hasNext);
        // Every new page starts at RightX before sliding to slideToPosition. Treasure pages stop
        // at 0 and mastery pages at 75.
        page.transform.localPosition = new Vector3(RightX, currentPage.transform.localPosition.y, currentPage.transform.localPosition.z);
        HOTween.To(page.transform, 0.5f,
                   new TweenParms().AutoKill(true)
                   .Ease(EaseType.EaseOutExpo)
                   .Prop("localPosition", new Vector3(slideToPosition, page.transform.localPosition.y, page.transform.localPosition.z))
                   .OnComplete(OnSlideComplete));
    }

    /// <summary>
    /// Raises the slide complete event.
    /// </summary>
    private void OnSlideComplete()
    {
        // Lets the page take input only once it has finished sliding in.
        currentPage.StartIdle();
    }

    /// <summary>
    /// Raises the page click event.
    /// </summary>
    private void OnPageClick()
    {
        currentPage.PlayData();

        // Set only while a mastery reward page is showing, because HandleButtonClick resets it on
        // every call.
        if (currentMasteryReward != null)
        {
            masteryRewardPool.StartRewardCollectEffect(currentMasteryReward);
            masteryGrandPrize.AdvanceProgress();
        }
    }
    
    /// <summary>
    /// Handles the back button click.
    /// </summary>
    public void HandleButtonClick()
    {
        // Cleared first so that treasure and grand-prize pages do not trigger the mastery effects
        // in OnPageClick.
        currentMasteryReward = null;

        if (treasureRewards.Count > 0)
        {
            // hasNext decides whether the page's button reads Next or Done.
            bool hasNext = treasureRewards.Count > 1 || masteryRewards.Count > 1 || zoneGrandPrize;
            BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("OpenTreasure", 1);
            TreasureReward treasureReward = treasureRewards.Dequeue();
            SlideInTreasure(treasureReward.Treasure, treasureReward.RewardData, hasNext, 0, LeftX);
        }
        else if (masteryRewards.Count > 0)
        {
            bool hasNext = masteryRewards.Count > 1 || zoneGrandPrize;
            // Remove previous mastery rewards
            HOTween.Kill(masteryRewardPrizes.transform);
            // Moves the mastery prize group to x -125 while mastery reward pages are shown.
            HOTween.To(masteryRewardPrizes.transform, 0.5f,
                                    new TweenParms().AutoKill(true)
                                    .Ease(EaseType.EaseOutExpo)
                                    .Prop("localPosition", new Vector3(-125.0f, masteryRewardPrizes.transform.localPosition.y, masteryRewardPrizes.transform.localPosition.z)));
            
            currentMasteryReward = masteryRewards.Dequeue();
            // Mastery pages stop at 75 and leave toward RightX, because nextSlideOut applies when
            // the next page replaces this one.
            SlideInTreasure(ZoneDataManager.Treasure.Normal, currentMasteryReward, hasNext, 75.0f, RightX);
        }
        else if (zoneGrandPrize)
        {
            // Cleared before sliding in, so the next click falls through to the exit branch.
            zoneGrandPrize = false;

            // Remove previous mastery rewards
            HOTween.Kill(masteryRewardPrizes.transform);
            HOTween.To(masteryRewardPrizes.transform, 0.5f,
                                    new TweenParms().AutoKill(true)
                                    .Ease(EaseType.EaseOutExpo)
                                    .Prop("localPosition", new Vector3(LeftX, masteryRewardPrizes.transform.localPosition.y, masteryRewardPrizes.transform.localPosition.z)));
            
            // The grand prize is shown on the rare chest skin, and with hasNext false its button
            // reads Done.
            SlideInTreasure(ZoneDataManager.Treasure.Rare, BanditsSingleton<GameManager>.Instance.Zone.Reward, false, 0, LeftX);
        }
        else
        {
            S13Audio.AudioManager.Instance.InvokeEvent("evt_region_over_done", 0f);
            BanditsSingleton<ZoneManager>.Instance.ExitRegion();
            // Subscribing before the transition starts makes sure the fade-complete callback is
            // caught.
            BanditsSingleton<CameraFade>.Instance.OnFadeComplete += HandleFadeComplete;
            BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene", false);
        }
    }

    /// <summary>
    /// Handles the fade complete.
    /// </summary>
    private void HandleFadeComplete()
    {
        // Unsubscribes so later fades do not run this again, then pops the backdrop state that
        // ShowLayer pushed.
        BanditsSingleton<CameraFade>.Instance.OnFadeComplete -= HandleFadeComplete;
        BanditsSingleton<Backdrop>.Instance.PopState();
    }
    #endregion
}
