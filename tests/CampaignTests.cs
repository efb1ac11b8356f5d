using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class CampaignTests
{
    public static void OpenMap()
    {
        Game.Tap("HUD/Left/Campaign");
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "MapScene" && ZoneMapManager.Initialized, 30));
        Host.RunFor(1);
    }

    /// <summary>Taps the zone's flag and waits for its regions to spread out.</summary>
    private static void OpenZone(string name)
    {
        Zone(name).transform.Find("Button").GetComponent<tk2dUIItem>().SimulateClick();
        Host.RunFor(1);
    }

    private static ZoneMap Zone(string name)
    {
        return ZoneMapManager.Instance.ZoneContainer.GetComponentsInChildren<ZoneMap>(true).First(x => x.name == name);
    }

    [Fact]
    public void TheMapShowsTheUnlockedZonesAndARegionsPopupWithItsRecommendedLevel()
    {
        Game.NewPlayer();
        Game.Boot();
        OpenMap();

        Assert.True(Zone("Zone1").gameObject.activeSelf);
        Assert.False(Zone("Zone2").gameObject.activeSelf);
        OpenZone("Zone1");
        Zone("Zone1").Regions[0].GetComponent<tk2dUIItem>().SimulateClick();

        Assert.True(CampaignRegionPopup.Instance.Popup.Opened);
        Assert.Equal("0-2", GameObject.Find("Popups/CampaignRegionPopup/Background/Content/RecommendedLevel/Background/Content/Level").GetComponent<TMPro.TextMeshPro>().text);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AZoneFinishedAtBronzeOpensSilverAndTheMasteryChosenIsKept()
    {
        Game.NewPlayer();
        Game.Boot();
        ZoneDataManager.ZoneData zone = ZoneDataManager.Instance.FindZone(1);
        foreach (ZoneDataManager.RegionData region in zone.ZoneRegions)
        {
            PlayerManager.Instance.CompleteRegion(region, ZoneDataManager.Mastery.Bronze);
            PlayerManager.Instance.CheckForMasteryUnlock(zone.ID, region.ID, ZoneDataManager.Mastery.Bronze);
        }
        PlayerManager.Instance.Save();
        OpenMap();
        OpenZone("Zone1");
        GameObject.Find("Popups/ZonePopup/Mastery").GetComponent<tk2dUIItem>().SimulateClick();

        Assert.True(MasteryPopup.Instance.Popup.Opened);
        GameObject.Find("Popups/MasteryPopup/Background/Content/Anchor/MasteryBoxElite/Button").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.Equal(ZoneDataManager.Mastery.Bronze, PlayerManager.Instance.FindZoneCachedMastery(zone.ID));
        GameObject.Find("Popups/MasteryPopup/Background/Content/Anchor/MasteryBoxVeteran/Button").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
        Game.Boot();
        Assert.Equal(ZoneDataManager.Mastery.Silver, PlayerManager.Instance.FindZoneCachedMastery(zone.ID));
    }

    private static void Enter(string zone, int region)
    {
        OpenZone(zone);
        Zone(zone).Regions[region].GetComponent<tk2dUIItem>().SimulateClick();
        GameObject.Find("Popups/CampaignRegionPopup/Background/Content/EnterButton").GetComponent<tk2dUIItem>().SimulateClick();
    }

    [Fact]
    public void EnteringARegionWithNoHeroesIsRefusedAndAShortTeamIsWarnedOnce()
    {
        Game.NewPlayer();
        Game.Boot();
        OpenMap();
        Enter("Zone1", 0);

        Assert.True(TeamErrorPopup.Instance.WoodPopup.IsOpen);
        Game.Tap("Popups/TeamErrorPopup/Backdrop");
        PlayerManager.Instance.AssignAttacker(PlayerManager.Instance.AddHeroRaw("Thief", CharacterDataManager.Tier.Novice), 0);
        HeroProfile orderly = PlayerManager.Instance.AddHeroRaw("Orderly", CharacterDataManager.Tier.Novice);
        PlayerManager.Instance.EquipMount = 1;
        Game.Tap("Static/Backdrop");
        Enter("Zone1", 0);
        TeamHUD team = GameObject.Find("Popups/CampaignRegionPopup/Background/Content/TeamHUD").GetComponent<TeamHUD>();
        Assert.Equal(new[] { "Thief" }, team.heroBoxes.Where(x => x.gameObject.activeSelf).Select(x => x.Profile.HeroClass));
        Assert.True(team.mountBox.gameObject.activeSelf);

        Assert.True(TeamIncompletePopup.Instance.WoodPopup.IsOpen);
        Game.Tap("Popups/TeamIncompletePopup/Backdrop");
        Assert.False(TeamIncompletePopup.Instance.WoodPopup.IsOpen);
        Assert.True(PlayerManager.Instance.FindRegionProfile(1, Zone("Zone1").ZoneData.ZoneRegions[0].ID, GameManager.Instance.CurrentMastery).RegionIncompleteTeamWarning);
        Game.Tap("Popups/CampaignRegionPopup/ChangeTeam");
        HeroesTests.Item(orderly).DragTo(HeroesTests.Slot(1));
        Game.Tap("Menus/Heroes/Close");
        Host.RunFor(1);

        Assert.Equal("Orderly", PlayerManager.Instance.ProfileData.Attackers[1].HeroClass);
        Assert.False(Heroes.Instance.gameObject.activeSelf);
        Assert.Equal(new[] { "Thief", "Orderly" }, team.heroBoxes.Where(x => x.gameObject.activeSelf).Select(x => x.Profile.HeroClass));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    /// <summary>A new player with a full team on the campaign map, Zone1's first regions done at Bronze, events open or not.</summary>
    public static void OpenMapWithTeam(int regionsDone = 0, bool eventsOpen = false)
    {
        Game.NewPlayer();
        Game.Boot();
        for (int i = 1; i <= regionsDone; ++i)
        {
            PlayerManager.Instance.CompleteRegion(ZoneDataManager.Instance.FindZone(1).FindRegion(i), ZoneDataManager.Mastery.Bronze);
        }
        if (eventsOpen)
        {
            PlayerManager.Instance.ProfileData.TownProfile.TownLevel = int.Parse(GeneralDataManager.Instance.FindValue("EventMinimumLevel"));
        }
        foreach (string heroClass in new[] { "Thief", "Orderly", "Deputy" })
        {
            PlayerManager.Instance.AssignAttacker(PlayerManager.Instance.AddHeroRaw(heroClass, CharacterDataManager.Tier.Novice), PlayerManager.Instance.AttackTeam.Count);
        }
        OpenMap();
    }

    /// <summary>Clicks a region popup's enter button, then runs until the region and its duel scene are loaded.</summary>
    public static void EnterRegion(string popup, int seed)
    {
        UnityEngine.Random.seed = seed;
        GameObject.Find("Popups/" + popup + "/Background/Content/EnterButton").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "CampaignScene" && DuelManager.Initialized, 30), string.Join("\n", Host.Errors));
        Host.RunFor(1);
    }

    /// <summary>Enters a region of Zone1 (the ones before it done at Bronze) with a full team, from the map.</summary>
    public static void EnterRegion(int seed, int region = 0)
    {
        OpenMapWithTeam(region);
        OpenZone("Zone1");
        Zone("Zone1").Regions[region].GetComponent<tk2dUIItem>().SimulateClick();
        EnterRegion("CampaignRegionPopup", seed);
    }

    /// <summary>Waits for the region's story to show the encounter's arrow, then taps it.</summary>
    public static ZoneEncounter TapArrow(string name)
    {
        ZoneEncounter encounter = GameObject.Find(name).GetComponent<ZoneEncounter>();
        Assert.True(Host.RunUntil(() => encounter.Arrow.GetComponent<Collider>().enabled, 30), name + "'s arrow was not shown");
        Game.Tap(encounter.Arrow);
        return encounter;
    }

    /// <summary>Taps a mound's arrow, then the first treasure it digs up.</summary>
    public static void Dig(string name)
    {
        ZoneEncounter mound = TapArrow(name);
        Host.RunFor(2);
        Game.Tap(mound.GetComponentsInChildren<ZoneTreasureReward>().First(x => x.Active));
        Host.RunFor(3);
    }

    /// <summary>Plays an encounter as its type says: a duel won on auto battle, a mound dug, or nothing.</summary>
    public static void Play(string name)
    {
        switch (PlayerManager.Instance.FindEncounterState(name).EncounterType)
        {
            case ZoneEncounter.EncounterType.Duel:
                TapArrow(name);
                Assert.True(Host.RunUntil(() => DuelManager.Instance.duelResult == DuelManager.DuelResult.DuelNotOver && GameObject.Find("DuelUI/AutoBattle") != null, 30));
                Game.Tap("DuelUI/AutoBattle");
                Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
                Game.Tap("DuelOverLayer/Return");
                Host.RunFor(2);
                break;
            case ZoneEncounter.EncounterType.Mound:
                Dig(name);
                break;
            default:
                TapArrow(name);
                Host.RunFor(2);
                break;
        }
    }

    /// <summary>The region's last story state ends it, as its EndRegion action does.</summary>
    public static void FinishRegion()
    {
        Fsm story = new Fsm();
        story.AddState("End", new EndRegion());
        story.Start();
    }

    [Fact]
    public void EnteringARegionBuildsItsProgressAndAnArrowsDuelComesBackToTheRegionWithHealthKept()
    {
        EnterRegion(7);
        RegionProgress progress = PlayerManager.Instance.ProfileData.RegionProgress;

        Assert.Equal(GameManager.Instance.Region.ID, progress.RegionID);
        Assert.Equal(new[] { "Encounter1", "Encounter2", "Encounter3", "Encounter4" }, progress.RegionEncounterStates.Select(x => x.EncounterName));
        Assert.Equal(ZoneEncounter.EncounterType.Duel, progress.RegionEncounterStates[0].EncounterType);
        Assert.NotEqual(ZoneEncounter.EncounterType.Random, progress.RegionEncounterStates[3].EncounterType);
        Assert.InRange(progress.RegionEncounterStates[1].EncounterTreasures.Count + progress.RegionEncounterStates[1].EncounterResourceRewards.Count, 1, 3);
        Assert.All(progress.RegionEncounterStates, x => Assert.DoesNotContain(ZoneDataManager.Treasure.Key, x.EncounterTreasures));
        int water = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.StaminaID);
        Assert.Null(GameObject.Find("DuelUI/AutoBattle"));
        TapArrow("Encounter1");
        Host.RunFor(2);

        Assert.Equal(water - 1, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.StaminaID));
        Assert.Equal(GameManager.Duel.Campaign, GameManager.Instance.DuelType);
        Assert.False(ZoneManager.Instance.WorldRoot.activeSelf);
        Assert.Equal(new[] { 2, 3, 2 }, DuelManager.Instance.opponentTeam.Heroes.Select(x => x.DuelProfile.HeroProfile.HeroLevel));
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
        Hero hurt = DuelManager.Instance.mainTeam.Heroes.First(x => x.CurrentHealth < x.MaxHealth);
        Game.Tap("DuelOverLayer/Return");
        Host.RunFor(2);

        Assert.True(ZoneManager.Instance.WorldRoot.activeSelf);
        Assert.Null(GameObject.Find("DuelUI/AutoBattle"));
        Assert.Equal("Story1", progress.RegionCurrentStory);
        Assert.False(PlayerManager.Instance.FindEncounterState("Encounter1").EncounterActive);
        Assert.Equal(hurt.CurrentHealth, PlayerManager.Instance.FindHealthState(hurt.DuelProfile.HeroProfile).RegionHealth);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AMoundGivesUpItsChestsAndResourcesAndAnArrowWithNoWaterLeftAsksForMore()
    {
        EnterRegion(2, 1);
        RegionProgress.EncounterState state = PlayerManager.Instance.FindEncounterState("Encounter1");
        int copper = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID);
        int dug = state.EncounterResourceRewards.Where(x => x.ID == RewardDataManager.Instance.FindReward("Copper").ID).Sum(x => x.Amount);
        Dig("Encounter1");

        Assert.Equal(state.EncounterTreasures.Count, ZoneManager.Instance.TreasureCount(ZoneDataManager.Treasure.Normal) + ZoneManager.Instance.TreasureCount(ZoneDataManager.Treasure.Rare));
        Assert.True(dug > 0);
        Assert.Equal(copper + dug, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID));
        Assert.Equal("Story1", PlayerManager.Instance.ProfileData.RegionProgress.RegionCurrentStory);
        PlayerManager.Instance.SetResource(ResourceDataManager.Instance.StaminaID, 0, Game.Record(), "Test");
        TapArrow("Encounter2");

        Assert.True(MoreResourcesPopup.Instance.WoodPopup.IsOpen);
        Assert.True(PlayerManager.Instance.FindEncounterState("Encounter2").EncounterActive);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ARegionPlayedThroughItsStoriesEndsCompletedPaysItsChestsCountsForItsQuestAndReturnsToTown()
    {
        EnterRegion(7);
        ZoneManager.Instance.AddTreasureReward(ZoneDataManager.Treasure.Normal, "Copper");
        PlayerManager.Instance.ActivateQuest(5);
        Play("Encounter1");
        Play("Encounter2");
        Play("Encounter3");
        int copper = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID);
        Play("Encounter4");
        Assert.True(Host.RunUntil(() => GameObject.Find("RegionOverLayer/ResourceA/Chest") != null, 30));

        Assert.True(PlayerManager.Instance.IsRegionComplete(GameManager.Instance.Region, ZoneDataManager.Mastery.Bronze));
        Assert.False(PlayerManager.Instance.IsRegionInProgress());
        Assert.True(PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID) >= copper + 100);
        Assert.Equal(1, PlayerManager.Instance.FindQuestProfile(5).Progress);
        for (int page = 0; page < 20 && Host.LoadedLevelName != "TownScene"; ++page)
        {
            foreach (string button in new[] { "Chest", "Done" })
            {
                GameObject shown = GameObject.Find("RegionOverLayer/Resource" + (page % 2 == 0 ? "A/" : "B/") + button);
                if (shown != null)
                {
                    Game.Tap(shown.transform);
                }
                Host.RunFor(2);
            }
        }
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene", 30));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ARegionLeftInProgressIsResumedAsItWasAndAnotherRegionAsksForAResetFirst()
    {
        EnterRegion(2, 1);
        ZoneEncounter.EncounterType[] types = PlayerManager.Instance.ProfileData.RegionProgress.RegionEncounterStates.Select(x => x.EncounterType).ToArray();
        Dig("Encounter1");
        Game.Boot();
        OpenMap();
        Enter("Zone1", 0);

        Assert.True(ResetProgressPopup.Instance.Popup.Opened);
        Game.Tap("Static/Backdrop");
        GameObject.Find("ResumeRegion").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "CampaignScene" && DuelManager.Initialized, 30));
        Host.RunFor(1);
        Assert.Equal(types, PlayerManager.Instance.ProfileData.RegionProgress.RegionEncounterStates.Select(x => x.EncounterType));
        Assert.Equal("Story1", PlayerManager.Instance.ProfileData.RegionProgress.RegionCurrentStory);
        Assert.Null(GameObject.Find("Encounter1"));
        TapArrow("Encounter2");
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AtGoldOnceSilverIsDoneAMoundHidesAKeyTheRegionsEndTurnsItIntoAMasteryRewardARareChestPaysAndTheLastRewardBringsTheGrandPrize()
    {
        OpenMapWithTeam();
        ZoneDataManager.ZoneData zone = ZoneDataManager.Instance.FindZone(1);
        foreach (ZoneDataManager.Mastery mastery in new[] { ZoneDataManager.Mastery.Bronze, ZoneDataManager.Mastery.Silver })
        {
            foreach (ZoneDataManager.RegionData region in zone.ZoneRegions)
            {
                PlayerManager.Instance.CompleteRegion(region, mastery);
                PlayerManager.Instance.CheckForMasteryUnlock(zone.ID, region.ID, mastery);
            }
        }
        OpenZone("Zone1");
        GameObject.Find("Popups/ZonePopup/Mastery").GetComponent<tk2dUIItem>().SimulateClick();
        GameObject.Find("Popups/MasteryPopup/Background/Content/Anchor/MasteryBoxElite/Button").GetComponent<tk2dUIItem>().SimulateClick();
        Zone("Zone1").Regions[0].GetComponent<tk2dUIItem>().SimulateClick();
        EnterRegion("CampaignRegionPopup", 2);

        Assert.Equal(ZoneDataManager.Mastery.Gold, PlayerManager.Instance.ProfileData.RegionProgress.RegionMastery);
        Assert.Single(PlayerManager.Instance.ProfileData.RegionProgress.RegionEncounterStates.SelectMany(x => x.EncounterTreasures), x => x == ZoneDataManager.Treasure.Key);
        int emerald = PlayerManager.Instance.FindItemQuantity(ItemDataManager.Instance.FindItem("Emerald").ID);
        int copper = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID);
        int ruby = PlayerManager.Instance.FindItemQuantity(ItemDataManager.Instance.FindItem("Ruby").ID);
        PlayerManager.Instance.AddMasteryReward(zone.ID, ZoneDataManager.Mastery.Silver, zone.FindMasteries(ZoneDataManager.Mastery.Silver)[0].ID);
        PlayerManager.Instance.AddMasteryReward(zone.ID, ZoneDataManager.Mastery.Champion, zone.FindMasteries(ZoneDataManager.Mastery.Champion)[0].ID);
        ZoneManager.Instance.AddTreasureReward(ZoneDataManager.Treasure.Key);
        ZoneManager.Instance.AddTreasureReward(ZoneDataManager.Treasure.Normal, "Emerald");
        ZoneManager.Instance.AddTreasureReward(ZoneDataManager.Treasure.Rare);
        FinishRegion();
        Host.RunFor(2);

        Assert.Single(PlayerManager.Instance.FindMasteryRewards(zone.ID, ZoneDataManager.Mastery.Gold));
        Assert.Equal(emerald + 2, PlayerManager.Instance.FindItemQuantity(ItemDataManager.Instance.FindItem("Emerald").ID));
        Assert.Equal(copper + zone.Reward.Quantity, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID));
        Assert.Equal(ruby + 1, PlayerManager.Instance.FindItemQuantity(ItemDataManager.Instance.FindItem("Ruby").ID));
        Assert.Equal("common", GameObject.Find("RegionOverLayer/ResourceA").GetComponent<RewardResource>().ResourceAnimation.skeleton.Skin.Name);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
