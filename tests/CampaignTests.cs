using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests
{
    private static void OpenMap()
    {
        TownUIManager.Instance.SendMessage("HandleCampaignClick");
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "MapScene" && ZoneMapManager.Initialized, 30));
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
        Zone("Zone1").transform.Find("Button").GetComponent<tk2dUIItem>().SimulateClick();
        Zone("Zone1").Regions[1].GetComponent<tk2dUIItem>().SimulateClick();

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
        Zone("Zone1").transform.Find("Button").GetComponent<tk2dUIItem>().SimulateClick();
        GameObject.Find("Popups/ZonePopup/Mastery").GetComponent<tk2dUIItem>().SimulateClick();

        Assert.True(MasteryPopup.Instance.Popup.Opened);
        GameObject.Find("Popups/MasteryPopup/Background/Content/Anchor/MasteryBoxVeteran").GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
        Game.Boot();
        Assert.Equal(ZoneDataManager.Mastery.Silver, PlayerManager.Instance.FindZoneCachedMastery(zone.ID));
    }

    private static void Enter(string zone, int region)
    {
        Zone(zone).transform.Find("Button").GetComponent<tk2dUIItem>().SimulateClick();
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
        TeamErrorPopup.Instance.CloseWoodPopup();
        PlayerManager.Instance.AssignAttacker(PlayerManager.Instance.AddHeroRaw("Thief", CharacterDataManager.Tier.Novice), 0);
        PlayerManager.Instance.AddHeroRaw("Orderly", CharacterDataManager.Tier.Novice);
        CampaignRegionPopup.Instance.ClosePopup();
        Enter("Zone1", 0);

        Assert.True(TeamIncompletePopup.Instance.WoodPopup.IsOpen);
        Assert.True(PlayerManager.Instance.FindRegionProfile(1, Zone("Zone1").ZoneData.ZoneRegions[0].ID, GameManager.Instance.CurrentMastery).RegionIncompleteTeamWarning);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
