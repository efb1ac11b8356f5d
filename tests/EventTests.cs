using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests
{
    [Fact]
    public void TheEventBoxDrawsWithoutReplacementUntilEmptyThenPaysItsCompletionReward()
    {
        Game.NewPlayer();
        Game.Boot();
        GameManager.Instance.SetFlag("EventOpenGachaMenu", true);
        SceneManager.Instance.TransitionToScene("TownScene");
        Assert.True(Host.RunUntil(() => EventGachaMenu.Instance.gameObject.activeSelf, 30));
        ResourcesSpendButton buy = GameObject.Find("EventGachaMenu/InfoPopup/Background/Content/BuyButton").GetComponent<ResourcesSpendButton>();
        int ruby = ItemDataManager.Instance.FindItem("Ruby").ID;
        Transform hero = EventGachaMenu.Instance.transform.Find("GachaBox/Background/Content/Anchor/GachaRewardHero");

        Assert.Equal("0/20", GameObject.Find("EventGachaMenu/InfoPopup/Background/Content/CompletionBar/Label").GetComponent<TMPro.TextMeshPro>().text);
        Assert.All(EventGachaMenu.Instance.GetComponentsInChildren<EventGachaReward>(), x => Assert.False(x.Collected));
        Assert.Equal("Thief", hero.Find("Class").GetComponent<TMPro.TextMeshPro>().text);
        Assert.Equal(new[] { true, false, false }, hero.GetComponentsInChildren<AbilityBox>(true).Select(x => x.gameObject.activeSelf));
        for (int draw = 1; draw < 20; ++draw)
        {
            Game.Tap(buy);
            Host.RunFor(10);
            Assert.Equal(draw, PlayerManager.Instance.ProfileData.EventProfile.EventGachas.Sum(x => x.AmountCollected));
        }
        Assert.All(PlayerManager.Instance.ProfileData.EventProfile.EventGachas, x => Assert.True(x.AmountCollected <= EventDataManager.Instance.CurrentChapter.Gachas.Find(g => g.ID == x.GachaID).Amount));
        Game.Tap(buy);
        Host.RunFor(10);

        Assert.Empty(PlayerManager.Instance.ProfileData.EventProfile.EventGachas);
        Assert.Equal(1, PlayerManager.Instance.FindItemQuantity(ruby));
        Assert.Equal(30, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.Contains(PlayerManager.Instance.ProfileData.Roster, x => x.HeroClass == "Thief");
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void TheDoneAfterTheBoxsLastDrawUnchecksEverySlotForTheNextBox()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.EventProfile.ChapterID = EventDataManager.Instance.CurrentChapter.ID;
        foreach (int gachaID in new[] { 1, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 10 })
        {
            PlayerManager.Instance.ProfileData.EventProfile.AddEventGacha(gachaID);
        }
        GameManager.Instance.SetFlag("EventOpenGachaMenu", true);
        SceneManager.Instance.TransitionToScene("TownScene");
        Assert.True(Host.RunUntil(() => EventGachaMenu.Instance.gameObject.activeSelf, 30));
        TMPro.TextMeshPro completion = GameObject.Find("EventGachaMenu/InfoPopup/Background/Content/CompletionBar/Label").GetComponent<TMPro.TextMeshPro>();
        Game.Tap("EventGachaMenu/InfoPopup/Background/Content/BuyButton");

        PvPTests.TapThroughTheEffect("TreasureReceiveEffect/One", "TreasureReceiveEffect/Button", "TreasureReceiveEffect/Two", "TreasureReceiveEffect/Button");
        Assert.False(GameObject.Find("TreasureReceiveEffect"));
        Assert.Equal("0/20", completion.text);
        Assert.Equal(20, EventGachaMenu.Instance.transform.Find("GachaBox/Background/Content/Anchor").GetComponentsInChildren<EventGachaReward>().Count(x => !x.Collected));
        Game.Tap("EventGachaMenu/InfoPopup/Background/Content/BuyButton");
        PvPTests.TapThroughTheEffect("TreasureReceiveEffect/One", "TreasureReceiveEffect/Button");
        Assert.Equal("1/20", completion.text);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void EventMilestonesArePaidOnceWhenTheEventItemCountReachesThem()
    {
        Game.NewPlayer();
        Game.Boot();
        Host.RunFor(2);
        EventDataManager.ChapterData chapter = EventDataManager.Instance.CurrentChapter;
        PlayerManager.Instance.AddItem(chapter.ItemData.ID, 10, Game.Record(), "Test");
        int emerald = ItemDataManager.Instance.FindItem("Emerald").ID;

        Assert.Equal(2, TownManager.Instance.HandleEventRewards());
        Host.RunFor(10);
        Assert.Equal(1, PlayerManager.Instance.FindItemQuantity(emerald));
        Assert.Equal(0, TownManager.Instance.HandleEventRewards());
        Assert.Equal(1, PlayerManager.Instance.FindItemQuantity(emerald));
    }

    [Fact]
    public void TheEventsMapButtonOpensItsMenuWhereTheMasteryIsChosenOrResetAndTheBoxLeadsToTown()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.TownProfile.TownLevel = int.Parse(GeneralDataManager.Instance.FindValue("EventMinimumLevel"));
        ZoneDataManager.ZoneData zone = EventDataManager.Instance.CurrentChapter.ZoneData;
        foreach (ZoneDataManager.RegionData region in zone.ZoneRegions)
        {
            PlayerManager.Instance.CompleteRegion(region, ZoneDataManager.Mastery.Bronze);
            PlayerManager.Instance.CheckForMasteryUnlock(zone.ID, region.ID, ZoneDataManager.Mastery.Bronze);
        }
        CampaignTests.OpenMap();
        ZoneMapManager.Instance.ZoneContainer.GetComponentInChildren<EventZoneButton>().GetComponent<tk2dUIItem>().SimulateClick();

        Assert.True(EventZoneMenu.Instance.gameObject.activeSelf);
        GameObject.Find("EventZoneMenu/MasterySelection/Background/Content/LowerCenter/MasteryButtonVeteran").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.Equal(ZoneDataManager.Mastery.Silver, PlayerManager.Instance.ProfileData.EventProfile.CurrentMastery);
        PlayerManager.Instance.ProfileData.RegionProgress.RegionID = EventDataManager.Instance.CurrentChapter.ZoneData.FindRegion(1).ID;
        GameObject.Find("EventZoneMenu/MasterySelection/Background/Content/LowerCenter/MasteryButtonNormal").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(ResetEventPopup.Instance.Popup.Opened);
        Assert.Equal(ZoneDataManager.Mastery.Silver, PlayerManager.Instance.ProfileData.EventProfile.CurrentMastery);
        Game.Tap("Popups/ResetEventPopup/Background/Content/Anchor/Reset");
        Assert.Equal(ZoneDataManager.Mastery.Bronze, PlayerManager.Instance.ProfileData.EventProfile.CurrentMastery);
        Assert.False(PlayerManager.Instance.IsRegionInProgress());
        GameObject.Find("EventZoneMenu/BottomCenter/SlicedBox/Background/Content/EventGachaBoxOffer/Button").GetComponent<tk2dUIItem>().SimulateClick();

        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene" && EventGachaMenu.Instance.gameObject.activeSelf, 30));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AnEventRegionIsPlayedForManaAndItsChestsPayTheEventsItem()
    {
        CampaignTests.OpenMapWithTeam(eventsOpen: true);
        int mana = ResourceDataManager.Instance.ManaID;
        ZoneMapManager.Instance.ZoneContainer.GetComponentInChildren<EventZoneButton>().GetComponent<tk2dUIItem>().SimulateClick();
        GameObject.Find("EventZoneMenu/Region").GetComponent<tk2dUIItem>().SimulateClick();
        CampaignTests.EnterRegion("EventRegionPopup", 2);

        Assert.True(GameManager.Instance.IsCurrentEventZone);
        Assert.Equal(0, PlayerManager.Instance.FindResourceQuantity(mana));
        CampaignTests.TapArrow("Encounter1");
        Assert.True(MoreResourcesPopup.Instance.WoodPopup.IsOpen);
        int gold = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.GoldID);
        Game.Tap("Popups/MoreResourcesPopup/Spend");
        Assert.Equal(ResourceDataManager.Instance.FindResource(mana).Capacity, PlayerManager.Instance.FindResourceQuantity(mana));
        Assert.True(PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.GoldID) < gold);
        CampaignTests.Dig("Encounter1");
        Assert.Equal(ResourceDataManager.Instance.FindResource(mana).Capacity - 1, PlayerManager.Instance.FindResourceQuantity(mana));
        CampaignTests.TapArrow("Encounter2");
        Host.RunFor(2);
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
        int chests = PlayerManager.Instance.ProfileData.RegionProgress.RegionCollectedTreasures.Count;
        Game.Tap("DuelOverLayer/Return");
        Assert.True(Host.RunUntil(() => !PlayerManager.Instance.IsRegionInProgress(), 30));

        Assert.True(chests > 0);
        Assert.Equal(chests, PlayerManager.Instance.FindItemQuantity(EventDataManager.Instance.CurrentChapter.ItemData.ID));
        Assert.Equal(1, PlayerManager.Instance.ProfileData.EventProfile.CurrentRegion);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
