using System.Linq;
using System.Reflection;
using System.Collections;
using NORBERIO.Network;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void ANewPlayerLogsInAndReachesTheTownWithTheDefaultProfile()
    {
        Game.NewPlayer();
        Game.Boot();

        Assert.Equal(GameInitialization.State.Complete, GameInitialization.Instance.CurrentState);
        Assert.True(LGServerCommunication.Instance.LoggedIn);
        Assert.Equal(500, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Equal(1, PlayerManager.Instance.ProfileData.TownProfile.TownHall.BuildingRank);
        Assert.NotNull(BuildingManager.Instance.FindBuilding("TownHall"));
        Assert.Equal("Copper", ResourceDataManager.Instance.FindResource(1).LocalizedName);
        Assert.Equal(1, PlayerManager.Instance.ProfileData.SessionCount);
        Assert.All(new[] { "Menus/QuestLog", "Menus/Inbox", "Menus/Inventory", "Menus/Stables" }, x => Assert.Null(GameObject.Find(x)));
    }

    [Fact]
    public void ADevelopmentBuildsDebugMenuDrawsTheProfileItsUnlockCompletesTheCampaignItsResetRestoresTheDefaultProfileAndItsEnterStartsTheTypedDuel()
    {
        Game.NewPlayer();
        Game.Boot(developmentBuild: true);
        DebugProfile.Instance.SaveDefaultProfile();
        ZoneDataManager.RegionData region = ZoneDataManager.Instance.FindZone(2).ZoneRegions[0];
        GUI.PressedButtons.Add("+");
        Host.RunFrame();
        Host.RunFrame();

        Assert.Contains("Unlock Campaign", GUI.Drawn);
        Assert.Contains("PlayerProfile", GUI.Drawn);
        GUI.PressedButtons.Add("Unlock");
        Host.RunFrame();
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene" && TownManager.Initialized, 30));
        Assert.True(PlayerManager.Instance.IsRegionComplete(region, ZoneDataManager.Mastery.Champion));
        GUI.PressedButtons.Add("+");
        Host.RunFrame();
        GUI.PressedButtons.Add("Reset");
        Host.RunFrame();
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene" && TownManager.Initialized, 30));
        Assert.False(PlayerManager.Instance.IsRegionComplete(region, ZoneDataManager.Mastery.Bronze));
        GUI.PressedButtons.Add("+");
        Host.RunFrame();
        GUI.TextFieldValues["Enter Duel: "] = "BanditAmbush";
        GUI.PressedButtons.Add("Enter");
        Host.RunFrame();
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "DuelScene" && DuelManager.Initialized, 30));
        Assert.Equal("BanditAmbush", GameManager.Instance.CurrentDuel.Name);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AnUpgradedBuildingSavedToTheServerIsStillUpgradedOnTheNextStart()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.AddResource(1, 120, Game.Record(), "Test");
        PlayerManager.Instance.ProfileData.TownProfile.Cottage.BuildingRank = 2;
        PlayerManager.Instance.ForceSave();
        Host.RunFor(1);

        Game.Boot();

        Assert.Equal(2, (int)BuildingManager.Instance.FindBuilding("Cottage").UpgradeData.Rank);
        Assert.Equal(620, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Equal(2, PlayerManager.Instance.ProfileData.SessionCount);
    }

    [Fact]
    public void CachedGameDataIsUsedAndATamperedCopyFailsTheChecksumAndLogsOut()
    {
        Game.NewPlayer();
        Game.Boot();
        Hashtable cached = (Hashtable)JSON.JsonDecode(PlayerPrefs.GetString("game_data"));
        cached["General.csv"] = cached["Equations.csv"];
        PlayerPrefs.SetString("game_data", JSON.JsonEncode(cached));

        Game.Start();
        Host.RunFor(5);

        Assert.NotEqual(GameInitialization.State.Complete, GameInitialization.Instance.CurrentState);
        Assert.StartsWith("There was an error accessing your account", ErrorPopup.Instance.CurrentMessage);
        Assert.Equal("ErrorPopup", ErrorPopup.Instance.name);
        Assert.True(ErrorPopup.Instance.Popup.Opened);
        Assert.NotNull(GameObject.Find("Static/ErrorPopup/Button"));
        Assert.NotEqual("TownScene", Host.LoadedLevelName);
    }

    [Fact]
    public void AProfileValueChangedOutsideItsCheckIsRefusedAtTheNextChangeIsNotSavedAndTheServersCopyComesBack()
    {
        Game.NewPlayer();
        Game.Boot();
        int gold = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.GoldID);
        int copper = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID);
        ResourceProfile profile = PlayerManager.Instance.ProfileData.Resources.First(x => x.ResourceID == ResourceDataManager.Instance.GoldID);
        typeof(ResourceProfile).GetField("Amount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(profile, 99999);

        Game.Tap("Buildings/Cottage");
        Game.Tap("BuildingHUD/Upgrade");
        Game.Tap("Popups/RepairPopup/Spend");

        Assert.Equal(copper, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID));
        Assert.StartsWith("There was an error accessing your account", ErrorPopup.Instance.CurrentMessage);
        Game.Tap("Static/ErrorPopup/Button");
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene", 60));
        Assert.Equal(gold, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.GoldID));
        Game.Boot();
        Assert.Equal(gold, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.GoldID));
    }
}
