using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PvPTests
{
    private static void AssignTeam(string heroClass, CharacterDataManager.Tier tier, int level, int count = 3)
    {
        for (int i = 0; i < count; ++i)
        {
            HeroProfile hero = PlayerManager.Instance.AddHeroRaw(heroClass, tier);
            hero.HeroLevel = level;
            PlayerManager.Instance.AssignAttacker(hero, i);
        }
    }

    private static PvPMenu FindRival()
    {
        PlayerManager.Instance.ProfileData.TownProfile.SheriffsOffice.BuildingRank = 1;
        Game.Tap("Buildings/SheriffsOffice");
        Game.Tap("BuildingHUD/Enter");
        Game.Tap("Menus/PvPMenu/Main/FindRival");
        Host.RunFor(2);
        return TownUIManager.Instance.PvPMenu;
    }

    /// <summary>A second account pushes its team first, as another player's device does.</summary>
    private static void RivalPushesATeam()
    {
        Game.NewPlayer();
        SystemInfo.deviceUniqueIdentifier = "rival-device";
        Game.Boot();
        AssignTeam("Bandit", CharacterDataManager.Tier.Novice, 1);
        FindRival();
        SystemInfo.deviceUniqueIdentifier = "host-device";
        Game.Boot();
        Host.RunFor(2);
    }

    private static void EnterDuel(BonusesPopup bonuses)
    {
        bonuses.DuelButton.GetComponent<tk2dUIItem>().SimulateClick();
        DuelTests.WaitForDuelStart();
    }

    private static void ReturnToTown()
    {
        Game.Tap("DuelOverLayer/Return");
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene" && TownManager.Initialized, 30));
        Host.RunFor(10);
    }

    /// <summary>Two wins in a row, four badges (one short of the season's first reward) and no copper.</summary>
    private static void OnAStreak()
    {
        PlayerManager.Instance.CurrentStreak = 2;
        PlayerManager.Instance.SetResource(ResourceDataManager.Instance.BadgeID, 4, Game.Record(), "Test");
        PlayerManager.Instance.SetResource(ResourceDataManager.Instance.CopperID, 0, Game.Record(), "Test");
    }

    /// <summary>Each tap once what it taps stands shown: an effect's Next, a chest, the reward screen's Next or Done.</summary>
    internal static void TapThroughTheEffect(params string[] paths)
    {
        foreach (string path in paths)
        {
            Assert.True(Host.RunUntil(() => GameObject.Find(path) != null && GameObject.Find(path).GetComponentInChildren<Collider>()?.enabled != false, 30), path);
            Game.Tap(path);
        }
        Host.RunFor(2);
    }

    [Fact]
    public void ARivalsPushedTeamIsFoughtWithTheChosenBonusAndAWinPaysTheStreaksBadgesAndTheRewardsPassedOnceAndIsRankedAndReported()
    {
        RivalPushesATeam();
        AssignTeam("Orderly", CharacterDataManager.Tier.Adept, 10);
        OnAStreak();
        BonusesPopup bonuses = FindRival().BonusesPopup;

        Assert.True(bonuses.IsOpen);
        Assert.Equal("Bandit1", PvPManager.Instance.SelectedOpponent.Name);
        bonuses.HealthBonus.GetComponent<tk2dUIItem>().SimulateClick();
        EnterDuel(bonuses);

        Assert.Equal(3, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.TokenID));
        Assert.All(DuelManager.Instance.opponentTeam.Heroes, x => Assert.Equal("Bandit", x.HeroClass));
        Hero healer = DuelManager.Instance.mainTeam.Heroes[0];
        Assert.True(healer.MaxHealth > healer.HeroData.Health(healer.DuelProfile.HeroProfile));
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
        ReturnToTown();
        int loot = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID);

        Assert.Equal(7, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID));
        Assert.Equal(3, PlayerManager.Instance.CurrentStreak);
        Assert.Equal(10.0, Social.Progress["ACH_WinPvP"]);
        Assert.Equal(3, Social.Scores["LEA_EarnBadge"]);
        TapThroughTheEffect("PvPEffect/Button", "PvPEffect/Button", "TreasureReceiveEffect/One", "TreasureReceiveEffect/Button");
        Assert.False(GameObject.Find("TreasureReceiveEffect"));
        Assert.True(TownUIManager.Instance.PvPMenu.MainPopup.Opened);
        Game.Tap("Menus/PvPMenu/Main/Leaderboard");
        Host.RunFor(2);
        Assert.Equal(1, TownUIManager.Instance.PvPMenu.Leaderboard.MyRank.Rank);
        Assert.Equal(7, TownUIManager.Instance.PvPMenu.Leaderboard.MyRank.Badge);
        Assert.Equal(loot + 500, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID));
        Game.Boot();
        Host.RunFor(10);
        Assert.Equal(loot + 500, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID));

        int season = PlayerManager.Instance.CurrentSeason;
        Assert.Equal(PvPDataManager.Instance.CurrentSeason.ID, season);
        Host.Skip(PvPDataManager.Instance.CurrentSeason.Length);
        SceneManager.Instance.TransitionToScene("TownScene");
        Host.RunFor(10);
        Assert.Equal(season + 1, PlayerManager.Instance.CurrentSeason);
        Assert.Equal(0, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID));
        Assert.Equal(0, PlayerManager.Instance.CurrentStreak);
        Assert.Equal(1, PlayerManager.Instance.FindItemQuantity(ItemDataManager.Instance.FindItem("Ruby").ID));
        TapThroughTheEffect("TreasureReceiveEffect/One", "TreasureReceiveEffect/Button");
        Assert.False(GameObject.Find("TreasureReceiveEffect"));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void WinsPastAFullStreakBarPayTheFullBarsBadgesAndTheMenuShowsWithoutErrorAndALossThenEndsTheStreak()
    {
        RivalPushesATeam();
        AssignTeam("Orderly", CharacterDataManager.Tier.Adept, 10);
        PlayerManager.Instance.CurrentStreak = 5;
        int perWin = int.Parse(GeneralDataManager.Instance.FindValue("PvPWinStreak5"));
        int errors = 0;
        Action<string, LogType> count = (message, type) => errors += type == LogType.Error ? 1 : 0;
        Debug.OnLog += count;

        for (int streak = 6; streak <= 7; ++streak)
        {
            int badges = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID);
            EnterDuel(FindRival().BonusesPopup);
            Game.Tap("DuelUI/AutoBattle");
            Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
            ReturnToTown();
            Assert.Equal(streak, PlayerManager.Instance.CurrentStreak);
            Assert.Equal(badges + perWin, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID));
        }
        int kept = PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID);
        EnterDuel(FindRival().BonusesPopup);
        DuelTests.Surrender();
        ReturnToTown();
        Assert.Equal(0, PlayerManager.Instance.CurrentStreak);
        Assert.Equal(kept, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID));
        Debug.OnLog -= count;
        Assert.Equal(0, errors);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void TheEnergyBonusGoesToThePlayersTeamOnlyAndALossPaysNoBadgesAndEndsTheStreak()
    {
        RivalPushesATeam();
        AssignTeam("Thief", CharacterDataManager.Tier.Novice, 1);
        OnAStreak();
        BonusesPopup bonuses = FindRival().BonusesPopup;
        Game.Tap(bonuses.EnergyBonus);
        EnterDuel(bonuses);
        int start = int.Parse(GeneralDataManager.Instance.FindValue("EnergyStart"));

        Assert.Equal(start + int.Parse(GeneralDataManager.Instance.FindValue("PvPBonusEnergy")), DuelManager.Instance.mainTeam.Energy);
        Assert.Equal(start, DuelManager.Instance.opponentTeam.Energy);
        DuelTests.Surrender();
        ReturnToTown();

        Assert.Equal(4, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.BadgeID));
        Assert.Equal(0, PlayerManager.Instance.CurrentStreak);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ATeamOfFewerThanThreeHeroesGetsItsTokenBackAndTheTeamError()
    {
        Game.NewPlayer();
        Game.Boot();
        AssignTeam("Thief", CharacterDataManager.Tier.Novice, 1, 2);
        PvPMenu menu = FindRival();

        Assert.True(menu.ErrorTeamPopup.IsOpen);
        Assert.False(menu.BonusesPopup.IsOpen);
        Assert.Equal(5, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.TokenID));
    }
}
