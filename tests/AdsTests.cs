using NORBERIO;
using NORBERIO.Advertising;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void ARewardedVideosBonusIsActiveForItsDuration()
    {
        Game.NewPlayer();
        Game.Boot();
        int bonus = BonusDataManager.Instance.FindBonus("CopperGeneration").ID;
        PlayerManager.Instance.CompleteRegion(ZoneDataManager.Instance.FindZone("Zone1").FindRegion(1), ZoneDataManager.Mastery.Bronze);
        PlayerManager.Instance.Save();
        Game.Boot();
        Game.Tap("Buildings/Theater");
        Game.Tap("Popups/TheaterPopup/Item3");
        Host.RunFor(5);

        Assert.True(PlayerManager.Instance.IsBonusActive(bonus));
        Assert.InRange(GameManager.Instance.CurrentTime - PlayerManager.Instance.FindBonusTime(bonus), 0, 10);
        Host.Skip(BonusDataManager.Instance.FindBonus(bonus).Duration);
        Assert.False(PlayerManager.Instance.IsBonusActive(bonus));
    }

    [Fact]
    public void TheStartupInterstitialShowsEveryFewSessionsFromTheAdLevelOn()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.TownProfile.TownLevel = 3;
        PlayerManager.Instance.Save();
        int shown = LGSingleton<LGSupersonicManager>.Instance.InterstitialsShown;
        for (int session = 0; session < 3; ++session)
        {
            Game.Boot();
            Host.RunFor(2);
        }

        Assert.Equal(3, PlayerManager.Instance.ProfileData.StartupInterstitial);
        Assert.Equal(shown + 1, LGSingleton<LGSupersonicManager>.Instance.InterstitialsShown);
    }
}
