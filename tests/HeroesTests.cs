using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroesTests
{
    private static HeroProfile[] BootWithHeroes(params string[] heroClasses)
    {
        Game.NewPlayer();
        Game.Boot();
        HeroProfile[] heroes = Array.ConvertAll(heroClasses, c => PlayerManager.Instance.AddHeroRaw(c, CharacterDataManager.Tier.Novice));
        Game.Tap("HUD/Right/Heroes");
        return heroes;
    }

    public static HeroDragItem Item(HeroProfile hero)
    {
        return Array.Find(Heroes.Instance.SelectionPanel.GetComponentsInChildren<HeroDragItem>(), x => x.Profile == hero);
    }

    public static HeroDragItem Slot(int index)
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
        Input.PressedKeys.Add(KeyCode.Escape);
        Host.RunFor(1);
        Assert.False(Heroes.Instance.gameObject.activeSelf);
        Assert.True(TownUIManager.Instance.TownHUD.activeSelf);

        Game.Boot();
        Assert.Equal("Orderly", PlayerManager.Instance.ProfileData.Attackers[0].HeroClass);
        Assert.False(BanditsUtils.ValidHeroProfile(PlayerManager.Instance.ProfileData.Attackers[1]));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void HeroesPastTheFirstTwelveAreShownOnTheNextPageAndJoinTheTeamFromThere()
    {
        HeroProfile[] heroes = BootWithHeroes(Enumerable.Repeat("Orderly", 12).Concat(new[] { "Thief", "Thief" }).ToArray());
        Assert.Null(Item(heroes[12]));

        Game.Tap("Menus/Heroes/SelectionPanel/PageRight");
        Assert.Null(Item(heroes[0]));
        Assert.NotNull(Item(heroes[13]));
        Item(heroes[12]).DragTo(Slot(0));
        Assert.Same(heroes[12], PlayerManager.Instance.ProfileData.Attackers[0]);
        Game.Tap("Menus/Heroes/SelectionPanel/PageLeft");
        Assert.NotNull(Item(heroes[0]));
        Assert.Null(Item(heroes[13]));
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
        Game.Tap("Static/Backdrop");
        Assert.False(HeroCapacityPopup.Instance.Popup.Opened);

        PlayerManager.Instance.ProfileData.RegionProgress.RegionID = 1;
        Item(heroes[1]).DragTo(Slot(1));
        Assert.True(ResetProgressPopup.Instance.Popup.Opened);
        Assert.False(BanditsUtils.ValidHeroProfile(PlayerManager.Instance.ProfileData.Attackers[1]));
        GameObject.Find("Popups/ResetProgressPopup/Background/Content/Anchor/Button").GetComponent<tk2dUIItem>().SimulateClick();

        Assert.False(PlayerManager.Instance.IsRegionInProgress());
        Assert.Same(heroes[1], PlayerManager.Instance.ProfileData.Attackers[1]);
    }

    private static EquipmentDragItem Equipment(EquipmentTab tab, EquipmentProfile equipment)
    {
        return tab.Inventory.itemList.Find(x => x.gameObject.activeSelf && x.EquipmentData.Profile == equipment);
    }

    [Fact]
    public void AnItemDraggedOnItsSlotIsWornOnlyByAHeroOfItsFactionAndLevelEvenAfterAnotherHerosPage()
    {
        HeroProfile[] heroes = BootWithHeroes("Orderly", "Thief");
        PlayerManager.TransactionRecord record = Game.Record();
        EquipmentProfile ring = PlayerManager.Instance.AddEquipment(1, record, "Test");
        EquipmentProfile charm = PlayerManager.Instance.AddEquipment(3, record, "Test");
        Item(heroes[0]).DragTo(null);
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Tabs/Equip");
        EquipmentTab tab = Heroes.Instance.DataPanel.heroPage.EquipTab;
        Equipment(tab, ring).DragTo(tab.RingSlot);
        Assert.False(tab.AddPopup.IsOpen);

        Item(heroes[1]).DragTo(null);
        Equipment(tab, ring).DragTo(tab.RingSlot);
        Assert.True(tab.AddPopup.IsOpen);
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Equip/AddPopup/Confirm");

        Assert.Same(ring, heroes[1].Ring);
        Assert.DoesNotContain(ring, PlayerManager.Instance.ProfileData.Equipments);
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Equip/Inventory/Charms");
        Equipment(tab, charm).DragTo(tab.CharmSlot);
        Assert.False(tab.AddPopup.IsOpen);
        Assert.False(BanditsUtils.ValidEquipmentProfile(heroes[1].Charm));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    private static int GiveEssence(int amount)
    {
        int essence = ResourceDataManager.Instance.EssenceID;
        PlayerManager.Instance.SetResource(essence, amount, Game.Record(), "Test");
        return essence;
    }

    [Fact]
    public void BoostingPaysEssenceForTheRestOfTheLevelLevelTenIsAnAchievementAndACappedHeroOpensMaxLevel()
    {
        HeroProfile[] heroes = BootWithHeroes("Thief");
        InfoTab info = Heroes.Instance.DataPanel.heroPage.InfoTab;
        Game.Tap(info.BoostButton);
        Assert.True(GameObject.Find("Menus/Heroes/DataPanel/HeroPage/Info/NotEnoughEssencePopup").GetComponent<Popup>().Opened);
        Game.Tap("Static/Backdrop");
        Assert.Null(GameObject.Find("Menus/Heroes/DataPanel/HeroPage/Info/NotEnoughEssencePopup"));
        Game.Tap("Popups/MoreResourcesPopup/Backdrop");
        int essence = GiveEssence(100);
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Tabs/Info");
        Game.Tap(info.BoostButton);
        Host.RunFor(3);

        Assert.Equal(2, heroes[0].HeroLevel);
        Assert.Equal(90, PlayerManager.Instance.FindResourceQuantity(essence));
        heroes[0].HeroLevel = 9;
        Game.Tap(info.BoostButton);
        Host.RunFor(3);
        Assert.Equal(10, heroes[0].HeroLevel);
        Assert.Equal(100.0, Social.Progress["ACH_LevelHero10"]);
        int left = PlayerManager.Instance.FindResourceQuantity(essence);
        heroes[0].HeroLevel = heroes[0].MaxLevel;
        Game.Tap(info.BoostButton);

        Assert.True(info.MaxLevelPopup.GetComponent<Popup>().Opened);
        Assert.Equal(left, PlayerManager.Instance.FindResourceQuantity(essence));
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Info/MaxLevelPopup/Train");
        Assert.True(Heroes.Instance.DataPanel.heroPage.AbilityTab.gameObject.activeSelf);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void TrainingPaysEssenceForAStatUpToItsFactionBuildingsSlotsAndAFifthTrainingIsAnAchievement()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            TrainingPaysEssenceForAStatUpToItsFactionBuildingsSlots();
        }
        finally
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
    }

    private static void TrainingPaysEssenceForAStatUpToItsFactionBuildingsSlots()
    {
        HeroProfile[] heroes = BootWithHeroes("Thief");
        CharacterDataManager.HeroData thief = CharacterDataManager.Instance.FindHero("Thief", CharacterDataManager.Tier.Novice);
        int health = thief.Health(heroes[0]);
        heroes[0].HeroTrainingAttack = 4;
        int essence = GiveEssence(100);
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Tabs/Ability");
        AbilityTab tab = Heroes.Instance.DataPanel.heroPage.AbilityTab;
        Game.Tap(tab.HealthTraining);

        Assert.True(tab.TrainingErrorPopup.IsOpen);
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Ability/TrainingErrorPopup/Backdrop");
        Game.Tap("Buildings/OutlawHideout");
        Game.Tap("BuildingHUD/Upgrade");
        Game.Tap("Popups/RepairPopup/Spend");
        BuildingManager.Instance.FindBuilding("OutlawHideout").FinishWork();
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Tabs/Ability");
        Game.Tap(tab.HealthTraining);
        Host.RunFrame();
        Game.Tap(tab.TrainingPopup.SpendButton);

        Assert.Equal(1, heroes[0].HeroTrainingHealth);
        Assert.InRange(thief.Health(heroes[0]), health * 1.04, health * 1.06 + 1);
        Assert.Equal(80, PlayerManager.Instance.FindResourceQuantity(essence));
        Assert.Equal(100.0, Social.Progress["ACH_TrainHero5"]);
        Game.Tap(tab.HealthTraining);
        Assert.True(tab.TrainingErrorPopup.IsOpen);
        Assert.False(tab.TrainingPopup.IsOpen);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void PromotingFromThePromoteLevelConsumesADuplicateAndEssenceAndStaysOnThePickedHero()
    {
        HeroProfile[] heroes = BootWithHeroes("Deputy", "Deputy", "Deputy");
        int essence = GiveEssence(500);
        PromotePage page = Heroes.Instance.DataPanel.promotePage;
        Item(heroes[1]).DragTo(null);
        Heroes.Instance.DataPanel.heroPage.InfoTab.PromoteButton.GetComponent<tk2dUIItem>().SimulateClick();
        Item(heroes[0]).DragTo(page.RecipeOne.SelectItem);

        Assert.False(page.PromoteButton.Enabled);
        heroes[1].HeroLevel = heroes[1].PromoteLevel;
        Game.Tap("Menus/Heroes/DataPanel/PromotePage/Close");
        Heroes.Instance.DataPanel.heroPage.InfoTab.PromoteButton.GetComponent<tk2dUIItem>().SimulateClick();
        Item(heroes[0]).DragTo(page.RecipeOne.SelectItem);
        Assert.True(page.PromoteButton.Enabled);
        Game.Tap(page.PromoteButton);
        Host.RunFor(3);

        Assert.Equal(CharacterDataManager.Tier.Adept, heroes[1].HeroTier);
        Assert.DoesNotContain(heroes[0], PlayerManager.Instance.ProfileData.Roster);
        Assert.Same(heroes[1], Heroes.Instance.DataPanel.currentSelection.Profile);
        Assert.Equal(400, PlayerManager.Instance.FindResourceQuantity(essence));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void HeroesDraggedIntoTheSaloonAreKeptThereUntilDraggedOut()
    {
        HeroProfile[] heroes = BootWithHeroes("Thief", "Orderly");
        PlayerManager.Instance.ProfileData.TownProfile.Saloon.BuildingRank = 1;
        Game.Tap("Buildings/Saloon");
        Game.Tap("BuildingHUD/Enter");
        SaloonPage saloon = Heroes.Instance.DataPanel.SaloonPage;
        Item(heroes[1]).DragTo(saloon.SlotItems[0].SelectItem);

        Assert.True(PlayerManager.Instance.IsInSaloon(heroes[1]));
        Assert.False(PlayerManager.Instance.IsInSaloon(heroes[0]));
        saloon.SlotItems[0].SelectItem.DragTo(null);
        Assert.False(PlayerManager.Instance.IsInSaloon(heroes[1]));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AMountDroppedOnTheTeamsMountIsEquippedAndKeptAtTheNextStartAndDraggedOffIsRemoved()
    {
        BootWithHeroes("Thief");
        PlayerManager.Instance.AddMount(1, Game.Record(), "Test");
        Game.Tap("Menus/Heroes/MountTab");
        Host.RunFrame();
        MountSelectionPanel panel = Heroes.Instance.MountPanel;
        MountDragItem mount = Array.Find(panel.GetComponentsInChildren<MountDragItem>(), x => x != panel.teamMount && x.MountData.MountData != null);
        mount.DragTo(panel.teamMount);

        Assert.Equal(1, PlayerManager.Instance.EquipMount);
        panel.teamMount.DragTo(null);
        Assert.Equal(0, PlayerManager.Instance.EquipMount);
        mount.DragTo(panel.teamMount);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
        Game.Boot();
        Assert.Equal(1, PlayerManager.Instance.EquipMount);
    }

    [Fact]
    public void TheInfoTabShowsTheAbilitiesOfEachTierLockingThoseAboveTheHeros()
    {
        BootWithHeroes("Deputy");
        InfoTab info = Heroes.Instance.DataPanel.heroPage.InfoTab;
        AbilityBox[] boxes = Array.FindAll(info.GetComponentsInChildren<AbilityBox>(), x => x.Spell != null);
        AbilityBox stun = Array.Find(boxes, x => x.Spell.Name == "Stun");

        Assert.False(Array.Find(boxes, x => x.Spell.Name == "Volley").Locked);
        Assert.True(stun.Locked);
        stun.GetComponent<tk2dUIItem>().SimulateDown();
        Assert.Equal("Stun", info.transform.Find("selectedAbilityName").GetComponent<TMPro.TextMeshPro>().text);
        Game.Tap("Menus/Heroes/DataPanel/HeroPage/Info/FactionDamage");
        Assert.True(FactionBonusPopup.Instance.WoodPopup.IsOpen);
        Game.Tap("Popups/FactionBonusPopup/Backdrop");
        Assert.False(FactionBonusPopup.Instance.WoodPopup.IsOpen);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void HiringAtTheMarketPaysTheProductsPriceForAHeroOfADrawnRarityRevealedInTheSaloonAndAFullRosterIsRefused()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.SetResource(4, 150, Game.Record(), "Test");
        Game.Tap("HUD/Right/Market");
        Game.Tap("Menus/Market/Tabs/Heroes");
        HeroItem hire = TownUIManager.Instance.MarketMenu.HeroesPage.HeroItems.Find(x => x.Product.Name == "GoldHire");
        Game.Tap(hire.Button);

        Assert.Equal(50, PlayerManager.Instance.FindResourceQuantity(4));
        HeroProfile hero = Assert.Single(PlayerManager.Instance.ProfileData.Roster);
        Assert.NotEqual(CharacterDataManager.Rarity.Epic, CharacterDataManager.Instance.FindClass(hero.HeroClass).Rarity);
        Assert.True(HeroSummon.Instance.gameObject.activeSelf);
        Host.RunFor(3);
        Game.Tap("HeroSummon/Doors");
        Host.RunFor(5);
        HeroSummon.Instance.DoneButton.GetComponent<tk2dUIItem>().SimulateClick();
        Host.RunFor(3);

        Assert.False(HeroSummon.Instance.gameObject.activeSelf);
        while (PlayerManager.Instance.ProfileData.Roster.Count < BanditsUtils.HeroCapacity)
        {
            PlayerManager.Instance.AddHeroRaw("Thief", CharacterDataManager.Tier.Novice);
        }
        PlayerManager.Instance.SetResource(4, 150, Game.Record(), "Test");
        Game.Tap(hire.Button);
        Assert.Equal(BanditsUtils.HeroCapacity, PlayerManager.Instance.ProfileData.Roster.Count);
        Assert.Equal(150, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.True(HeroCapacityPopup.Instance.Popup.Opened);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void TheLaboratoryTurnsHeroesDroppedOnItsSlotsIntoEssenceForCopper()
    {
        BootWithHeroes("Thief", "Orderly");
        PlayerManager.Instance.ProfileData.TownProfile.Laboratory.BuildingRank = 1;
        PlayerManager.Instance.UpdateCapacity();
        Game.Tap("Buildings/Laboratory");
        Game.Tap("BuildingHUD/Enter");
        BoostPage page = Heroes.Instance.DataPanel.boostPage;
        HeroProfile selected = Heroes.Instance.DataPanel.currentSelection.Profile;
        HeroProfile booster = PlayerManager.Instance.ProfileData.Roster[0] == selected ? PlayerManager.Instance.ProfileData.Roster[1] : PlayerManager.Instance.ProfileData.Roster[0];
        Item(selected).DragTo(page.BoosterItems[0].selectItem);
        Item(booster).DragTo(page.BoosterItems[0].selectItem);
        Game.Tap(page.BoostButton);

        Assert.Equal(10, PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.EssenceID));
        Assert.Equal(480, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.DoesNotContain(booster, PlayerManager.Instance.ProfileData.Roster);
        Assert.Contains(selected, PlayerManager.Instance.ProfileData.Roster);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
