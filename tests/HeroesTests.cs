using System;
using UnityEngine;
using Xunit;

public class HeroesTests
{
    private static HeroProfile[] BootWithHeroes(params string[] heroClasses)
    {
        Game.NewPlayer();
        Game.Boot();
        HeroProfile[] heroes = Array.ConvertAll(heroClasses, c => PlayerManager.Instance.AddHeroRaw(c, CharacterDataManager.Tier.Novice));
        TownUIManager.Instance.OpenHeroesMenu();
        Host.RunFrame();
        return heroes;
    }

    private static HeroDragItem Item(HeroProfile hero)
    {
        return Array.Find(Heroes.Instance.SelectionPanel.GetComponentsInChildren<HeroDragItem>(), x => x.Profile == hero);
    }

    private static HeroDragItem Slot(int index)
    {
        return Heroes.Instance.TeamPage.teamItems[index];
    }

    [Fact]
    public void HeroesJoinSwapAndLeaveTheTeamAndTheTeamIsSaved()
    {
        HeroProfile[] heroes = BootWithHeroes("Thief", "Orderly");
        Item(heroes[0]).DragTo(Slot(0));
        Item(heroes[1]).DragTo(Slot(1));

        Assert.Same(heroes[0], PlayerManager.Instance.ProfileData.Attackers[0]);
        Assert.DoesNotContain(heroes[0], PlayerManager.Instance.ProfileData.Roster);
        Slot(0).DragTo(Slot(1));
        Assert.Same(heroes[1], PlayerManager.Instance.ProfileData.Attackers[0]);
        Assert.Same(heroes[0], PlayerManager.Instance.ProfileData.Attackers[1]);
        Slot(1).DragTo(null);
        Assert.Contains(heroes[0], PlayerManager.Instance.ProfileData.Roster);

        Game.Boot();
        Assert.Equal("Orderly", PlayerManager.Instance.ProfileData.Attackers[0].HeroClass);
        Assert.False(BanditsUtils.ValidHeroProfile(PlayerManager.Instance.ProfileData.Attackers[1]));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AFullRosterKeepsTheHeroInTheTeamAndARegionInProgressAsksFirst()
    {
        HeroProfile[] heroes = BootWithHeroes("Thief", "Orderly");
        Item(heroes[0]).DragTo(Slot(0));
        for (int i = 0; i < BanditsUtils.HeroCapacity; ++i)
        {
            PlayerManager.Instance.AddHeroRaw("Orderly", CharacterDataManager.Tier.Novice);
        }
        Slot(0).DragTo(null);

        Assert.True(HeroCapacityPopup.Instance.Popup.Opened);
        Assert.Same(heroes[0], PlayerManager.Instance.ProfileData.Attackers[0]);
        HeroCapacityPopup.Instance.ClosePopup();

        PlayerManager.Instance.ProfileData.RegionProgress.RegionID = 1;
        Item(heroes[1]).DragTo(Slot(1));
        Assert.True(ResetProgressPopup.Instance.Popup.Opened);
        Assert.False(BanditsUtils.ValidHeroProfile(PlayerManager.Instance.ProfileData.Attackers[1]));
        GameObject.Find("Popups/ResetProgressPopup/Background/Content/Anchor/Button").GetComponent<tk2dUIItem>().SimulateClick();

        Assert.False(PlayerManager.Instance.IsRegionInProgress());
        Assert.Same(heroes[1], PlayerManager.Instance.ProfileData.Attackers[1]);
    }
}
