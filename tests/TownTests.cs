using System.Linq;
using UnityEngine;
using Xunit;

public class TownTests
{
    private static Building Tap(string buildingType)
    {
        Building building = BuildingManager.Instance.FindBuilding(buildingType);
        Game.Tap(building);
        return building;
    }

    private static void Spend<T>() where T : UpgradePopupSingleton<T>
    {
        Game.Tap("Popups/" + typeof(T).Name + "/Spend");
    }

    [Fact]
    public void ARepairedBuildingRanksUpAfterItsTimeAndItsBowIsUntied()
    {
        Game.NewPlayer();
        Game.Boot();
        Building cottage = Tap("Cottage");
        Game.Tap("BuildingHUD/Upgrade");
        Spend<RepairPopup>();

        Assert.Equal(400, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.True(cottage.IsWorking);
        Assert.Equal(0, cottage.Profile.BuildingRank);

        Host.RunFor(61);

        Assert.Equal(1, cottage.Profile.BuildingRank);
        Assert.False(cottage.IsWorking);
        Assert.True(cottage.Profile.BuildingShowBow);
        Tap("Cottage");
        Assert.False(cottage.Profile.BuildingShowBow);
        Assert.Empty(Host.Errors);
    }

    private static void ReturnToTown()
    {
        SceneManager.Instance.TransitionToScene("TownScene");
        Host.RunUntil(() => tk2dUIManager.Instance != null && tk2dUIManager.Instance.InputEnabled && BuildingManager.Instance.FindBuilding("Cottage") != null, 30);
    }

    private static Building Repair(string buildingType)
    {
        Building building = Tap(buildingType);
        Game.Tap("BuildingHUD/Upgrade");
        Spend<RepairPopup>();
        return building;
    }

    [Fact]
    public void ASecondUpgradeWhileOneRunsOffersToFinishTheFirstForGold()
    {
        Game.NewPlayer();
        Game.Boot();
        Building cottage = Repair("Cottage");
        Tap("House");
        Game.Tap("BuildingHUD/Upgrade");

        Assert.True(FinishPopup.Instance.GetComponent<WoodPopup>().IsOpen);
        Assert.Same(cottage, FinishPopup.Instance.Building);
        int cost = FinishPopup.Instance.GoldCost;
        Assert.True(cost > 0);
        Game.Tap("Popups/FinishPopup/Finish");

        Assert.Equal(50 - cost, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.Equal(1, cottage.Profile.BuildingRank);
        Assert.False(cottage.IsWorking);
    }

    [Fact]
    public void ShortOfGoldToFinishTheMoreGoldPopupLeadsToTheMarket()
    {
        Game.NewPlayer();
        Game.Boot();
        Repair("Cottage");
        PlayerManager.Instance.SetResource(4, 0, Game.Record(), "Test");
        Tap("House");
        Game.Tap("BuildingHUD/Upgrade");
        Game.Tap("Popups/FinishPopup/Finish");

        Assert.True(MoreGoldPopup.Instance.WoodPopup.IsOpen);
        MoreGoldPopup.Instance.MarketButton.GetComponent<tk2dUIItem>().SimulateClick();
        Host.RunFrame();

        Assert.True(TownUIManager.Instance.MarketMenu.IsOpen);
        Assert.False(MoreGoldPopup.Instance.WoodPopup.IsOpen);
    }

    [Fact]
    public void TheBackKeyClosesTheMarketOpenedOverARepairAndNotTheRepairBeneath()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.AddResource(1, -450, Game.Record(), "Test");
        PlayerManager.Instance.SetResource(4, 0, Game.Record(), "Test");
        Repair("Cottage");
        Game.Tap("Popups/MoreResourcesPopup/Spend");
        Game.Tap("Popups/MoreGoldPopup/Market");
        Assert.True(TownUIManager.Instance.MarketMenu.IsOpen);

        Input.PressedKeys.Add(KeyCode.Escape);
        Host.RunFor(1);
        Assert.False(TownUIManager.Instance.MarketMenu.IsOpen);
        Assert.True(RepairPopup.Instance.GetComponent<UpgradePopup>().IsOpen);
    }

    [Fact]
    public void TheHUDsInventoryListsTheItemsHeldAndTheCopperAndWaterBarsOpenTheMarketAtTheirResource()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.AddItem(ItemDataManager.Instance.FindItem("Tonic").ID, 3, Game.Record(), "Test");
        Game.Tap("HUD/Left/Inventory");

        Inventory inventory = TownUIManager.Instance.InventoryMenu;
        Assert.True(inventory.IsOpen);
        Assert.Equal(new[] { "3" }, inventory.GetComponentsInChildren<IconBox>().Select(x => x.Quantity.text));
        Game.Tap("Menus/Inventory/Close");
        Assert.False(inventory.IsOpen);
        Assert.True(TownUIManager.Instance.TownHUD.activeSelf);

        Game.Tap("HUD/Bars/Copper");
        Assert.True(TownUIManager.Instance.MarketMenu.IsOpen);
        Assert.Equal(Market.Page.Resources, TownUIManager.Instance.MarketMenu.CurrentPage);
        Assert.Equal(ResourceDataManager.Instance.CopperID, TownUIManager.Instance.MarketMenu.FocusedResourceID);
        Game.Tap("Menus/Market/Close");
        Game.Tap("HUD/Bars/Stamina");
        Assert.Equal(ResourceDataManager.Instance.StaminaID, TownUIManager.Instance.MarketMenu.FocusedResourceID);
    }

    [Fact]
    public void ABuildingTappedAgainAfterItsMenuIsClosedShowsItsHUD()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.TownProfile.SheriffsOffice.BuildingRank = 1;
        Building office = Tap("SheriffsOffice");
        Game.Tap("BuildingHUD/Enter");
        Game.Tap("Menus/PvPMenu/Main/Close");
        Assert.False(BuildingHUD.Instance.IsShown);

        Tap("SheriffsOffice");
        Assert.True(BuildingHUD.Instance.IsShown);
        Assert.Same(office, BuildingHUD.Instance.CurrentBuilding);
    }

    [Fact]
    public void ACostAboveTheStorageSaysTheStorageIsTooSmall()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.TownProfile.TownHall.BuildingRank = 2;
        PlayerManager.Instance.ProfileData.TownProfile.TownLevel = 3;
        Tap("TownHall");
        Game.Tap("BuildingHUD/Upgrade");
        Game.Tap("Popups/NewBuildingPopup/upgradeButton");

        Assert.True(NotEnoughStoragePopup.Instance.WoodPopup.IsOpen);
        Assert.Equal(500, PlayerManager.Instance.FindResourceQuantity(1));
    }

    [Fact]
    public void TheTownHallsRankGatesTheOtherBuildingsUpgrades()
    {
        Game.NewPlayer();
        Game.Boot();
        Building cottage = Repair("Cottage");
        cottage.FinishWork();
        Tap("Cottage");
        Tap("House");
        Tap("Cottage");
        Game.Tap("BuildingHUD/Upgrade");

        Assert.False(UpgradeGeneratorPopup.Instance.GetComponent<UpgradePopup>().IsOpen);
        Assert.Equal(400, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.False(cottage.IsWorking);
    }

    [Fact]
    public void TheTownHallUpgradesAtItsTownLevelShowingTheBuildingsItUnlocks()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.TownProfile.TownLevel = 2;
        Building townHall = Tap("TownHall");
        Game.Tap("BuildingHUD/Upgrade");

        Assert.True(GameObject.Find("Popups/NewBuildingPopup/Box8").activeSelf);
        Game.Tap("Popups/NewBuildingPopup/upgradeButton");
        Host.RunFor(601);

        Assert.Equal(2, townHall.Profile.BuildingRank);
        Assert.Equal(0, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ACottageFillsWithGameTimeAndACollectAddsWhatItHoldsUpToTheStorage()
    {
        Game.NewPlayer();
        Game.Boot();
        ResourceGeneratorBuilding cottage = (ResourceGeneratorBuilding)Repair("Cottage");
        cottage.FinishWork();
        Tap("Cottage");
        Host.RunFor(600);

        Assert.Equal(10, cottage.CurrentResource);
        Tap("House");
        Tap("Cottage");
        Assert.Equal(410, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Equal(0, cottage.CurrentResource);

        PlayerManager.Instance.AddResource(1, 1000, Game.Record(), "Test");
        Host.RunFor(600);
        Assert.True(cottage.IsFull());
        cottage.CollectResource();
        Assert.Equal(1000, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Equal(10, cottage.CurrentResource);
        Assert.Equal(I2.Loc.ScriptLocalization.Town.StorageFull, cottage.NoticeText.text);
    }

    [Fact]
    public void TheWindmillCraftsAPickedRecipeForItsPriceAndTheItemIsCollected()
    {
        Game.NewPlayer();
        Game.Boot();
        CraftingBuilding windmill = (CraftingBuilding)Repair("Windmill");
        windmill.FinishWork();
        Tap("Windmill");
        Tap("Cottage");
        Tap("Windmill");
        Game.Tap("BuildingHUD/Enter");
        Game.Tap("CraftingHUD/ItemA");

        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
        Assert.Equal(250, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Equal(1, windmill.CraftingProfile.BuildingCraftingID[0]);
        Assert.False(CraftingHUD.Instance.Craftables[0].GetComponent<BaseButton>().Enabled);
        Tap("Cottage");
        Host.RunFor(61);

        Assert.Equal(new[] { 1 }, windmill.CraftingProfile.BuildingFinishID);
        Tap("Cottage");
        Tap("Windmill");
        Assert.Equal(1, PlayerManager.Instance.FindItemQuantity(7));
        Assert.Empty(windmill.CraftingProfile.BuildingFinishID);
    }

    [Fact]
    public void TheMerchantsDailyStockIsKeptSoldAndRenewed()
    {
        Game.NewPlayer();
        Game.Boot();
        Repair("TravelingMerchant").FinishWork();
        Tap("TravelingMerchant");
        Tap("Cottage");
        Tap("TravelingMerchant");
        Game.Tap("BuildingHUD/Enter");
        TravelingMerchantProfile store = PlayerManager.Instance.ProfileData.TownProfile.TravelingMerchant;
        long nextSale = store.StoreNextSaleTime;

        Assert.Equal(3, store.StoreInventoryEx.Count);
        Assert.True(nextSale > new System.DateTime(1970, 1, 1).AddSeconds(GameManager.Instance.CurrentTime).Ticks);
        int copper = PlayerManager.Instance.FindResourceQuantity(1), gold = PlayerManager.Instance.FindResourceQuantity(4);
        Game.Tap("Menus/TravelingMerchant/Purchase/Button");

        Assert.Single(store.StorePurchasedItems);
        Assert.True(PlayerManager.Instance.FindResourceQuantity(1) < copper || PlayerManager.Instance.FindResourceQuantity(4) < gold);
        Host.RunFor(1);
        Game.Tap(TravelingMerchant.Instance.GetComponentsInChildren<InventoryItem>().First(x => x.IsPurchased));
        Host.RunFor(1);
        Assert.Equal(-100f, TravelingMerchant.Instance.PurchasePanel.transform.localPosition.x);
        Game.Tap("Menus/TravelingMerchant/Close");
        Tap("Cottage");
        Tap("TravelingMerchant");
        Game.Tap("BuildingHUD/Enter");
        Assert.Equal(nextSale, store.StoreNextSaleTime);
        Assert.Single(store.StorePurchasedItems);

        Host.Skip(86400);
        Host.RunFrame();
        Assert.True(store.StoreNextSaleTime > nextSale);
        Assert.Empty(store.StorePurchasedItems);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void TheTradingPostBuysEquipmentForCopperAndGivesBackWhatIsNotSold()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.AddEquipment(new EquipmentProfile(3, 1));
        PlayerManager.Instance.AddEquipment(new EquipmentProfile(1, 2));
        Tap("TradingPost");
        Game.Tap("BuildingHUD/Enter");
        TradingPost tradingPost = TownUIManager.Instance.TradingPostMenu;
        Game.Tap("Menus/TradingPost/Inventory/Charms");
        tradingPost.EquipmentInventory.itemList[0].DragTo(tradingPost.EquipmentItem);

        Assert.Single(PlayerManager.Instance.ProfileData.Equipments);
        Game.Tap("Menus/TradingPost/Forge/Button");
        Assert.Equal(500 + 20 * 5 * (1 + (int)CharacterDataManager.Rarity.Uncommon), PlayerManager.Instance.FindResourceQuantity(1));
        Game.Boot();
        Assert.Equal(500 + 20 * 5 * (1 + (int)CharacterDataManager.Rarity.Uncommon), PlayerManager.Instance.FindResourceQuantity(1));
        Game.Tap("Buildings/TradingPost");
        Game.Tap("BuildingHUD/Enter");
        tradingPost = TownUIManager.Instance.TradingPostMenu;
        Assert.Single(PlayerManager.Instance.ProfileData.Equipments);

        Game.Tap("Menus/TradingPost/Inventory/Rings");
        tradingPost.EquipmentInventory.itemList[0].DragTo(tradingPost.EquipmentItem);
        Assert.Empty(PlayerManager.Instance.ProfileData.Equipments);
        Game.Tap("Menus/TradingPost/Close");
        Assert.Equal(1, PlayerManager.Instance.ProfileData.Equipments[0].EquID);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void StorageBuildingsRaiseTheirResourcesCapacityAndTheInnTheHeroCapacity()
    {
        Game.NewPlayer();
        Game.Boot();
        int copperCapacity = ResourceDataManager.Instance.FindResource(1).Capacity;
        int heroCapacity = BanditsUtils.HeroCapacity;

        Repair("Bank").FinishWork();
        Assert.Equal(copperCapacity + 500, ResourceDataManager.Instance.FindResource(1).Capacity);

        int waterCapacity = ResourceDataManager.Instance.FindResource(2).Capacity;
        int essenceCapacity = ResourceDataManager.Instance.FindResource(6).Capacity;
        Tap("Bank");
        Repair("Inn").FinishWork();
        Assert.Equal(heroCapacity + 4, BanditsUtils.HeroCapacity);
        Tap("Inn");
        Repair("Fountain").FinishWork();
        Assert.Equal(waterCapacity + 5, ResourceDataManager.Instance.FindResource(2).Capacity);
        Tap("Fountain");
        Repair("Laboratory").FinishWork();
        Assert.Equal(essenceCapacity + 500, ResourceDataManager.Instance.FindResource(6).Capacity);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ShortOfCopperTheRestIsBoughtWithGoldAndTheRepairThenGoesAhead()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.AddResource(1, -450, Game.Record(), "Test");
        Building cottage = Repair("Cottage");

        Assert.False(cottage.IsWorking);
        Assert.True(MoreResourcesPopup.Instance.WoodPopup.IsOpen);
        Game.Tap("Popups/MoreResourcesPopup/Spend");
        Assert.Equal(100, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Equal(45, PlayerManager.Instance.FindResourceQuantity(4));

        Spend<RepairPopup>();
        Assert.Equal(0, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
        Assert.True(cottage.IsWorking);
    }

    [Fact]
    public void ARoadIsRepairedForCopperAndStaysOpenWithTheBuildingBehindIt()
    {
        Game.NewPlayer();
        Game.Boot();
        Obstacle rock = GameObject.Find("Obstacles/Rock").GetComponent<Obstacle>();
        Game.Tap("Buildings/Stables");
        Assert.Null(BuildingMover.Instance.CurrentSelection);
        Game.Tap("Obstacles/Rock");
        Game.Tap("Popups/RepairRoadPopup/Spend");
        Host.RunFor(2);

        Assert.Equal(400, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.True(PlayerManager.Instance.IsObstacleUnlock(rock.ObstacleData));
        Assert.False(rock.gameObject.activeSelf);

        Game.Boot();
        Assert.Null(GameObject.Find("Obstacles/Rock"));
        Assert.NotNull(GameObject.Find("Obstacles/Rubble"));
        Game.Tap("Buildings/Stables");
        Assert.IsType<StablesBuilding>(BuildingMover.Instance.CurrentSelection);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ARewardedVideoAtTheTheaterPaysItsRewardAndFillsTheBar()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.CompleteRegion(ZoneDataManager.Instance.FindZone("Zone1").FindRegion(1), ZoneDataManager.Mastery.Bronze);
        ReturnToTown();
        Game.Tap("Buildings/Theater");
        Game.Tap("Popups/TheaterPopup/Item1");
        Host.RunFor(5);

        Assert.Equal(4, PlayerManager.Instance.TheaterBonusesRemaining);
        Assert.Equal(1, PlayerManager.Instance.TheaterBonusesToGoal);
        Assert.Equal(600, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

        PlayerManager.Instance.UseTheaterBonus();
        PlayerManager.Instance.UseTheaterBonus();
        PlayerManager.Instance.UseTheaterBonus();
        Game.Tap("Buildings/Theater");
        Game.Tap("Popups/TheaterPopup/Item1");
        Host.RunFor(5);

        Assert.Equal(0, PlayerManager.Instance.TheaterBonusesToGoal);
        Assert.Contains(PlayerManager.Instance.ProfileData.Roster, x => x.HeroClass == "Orderly");
        Assert.True(PlayerManager.Instance.FindFlag("FirstTimeTheaterBar"));
    }

    [Fact]
    public void TownExperienceRaisesTheLevelAndPaysEachLevelsRewards()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.AddTownExperience(99);
        Assert.Equal(1, PlayerManager.Instance.TownLevel);

        PlayerManager.Instance.AddTownExperience(1 + 200 + 30);

        Assert.Equal(3, PlayerManager.Instance.TownLevel);
        Assert.Equal(30, PlayerManager.Instance.TownXP);
        Assert.Equal(1000, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Single(PlayerManager.Instance.ProfileData.Inboxes);
        Assert.Equal(50 + 10 + 10, PlayerManager.Instance.FindResourceQuantity(4));
    }

    [Fact]
    public void CopperMadeWhileAwayFromTheTownIsCountedFromTheProfileOnReturn()
    {
        Game.NewPlayer();
        Game.Boot();
        Repair("Cottage").FinishWork();
        Tap("Cottage");
        Host.Skip(600);
        ReturnToTown();

        Assert.Equal(10, ((ResourceGeneratorBuilding)BuildingManager.Instance.FindBuilding("Cottage")).CurrentResource);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AnUpgradedCottageMakesCopperAtItsNewRate()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.TownProfile.TownHall.BuildingRank = 2;
        ResourceGeneratorBuilding cottage = (ResourceGeneratorBuilding)Repair("Cottage");
        cottage.FinishWork();
        Tap("Cottage");
        Tap("House");
        Tap("Cottage");
        Game.Tap("BuildingHUD/Upgrade");
        Spend<UpgradeGeneratorPopup>();
        cottage.FinishWork();

        Assert.Equal(2, cottage.Profile.BuildingRank);
        Assert.Equal(100, PlayerManager.Instance.FindResourceQuantity(1));
        Host.RunFor(300);
        Assert.Equal(10, cottage.CurrentResource);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void VillagersWanderTheRoadsAndTheWeatherStarts()
    {
        Game.NewPlayer();
        Game.Boot();
        MapObject mayor = Object.FindObjectOfType<Actor>().GetComponent<MapObject>();
        Vector2 spawn = new Vector2(mayor.GridX, mayor.GridY);
        bool moved = false;

        for (int second = 0; second < 60; ++second)
        {
            Assert.True(TileMap.Instance.IsRoadTile(mayor.GridX, mayor.GridY));
            moved |= new Vector2(mayor.GridX, mayor.GridY) != spawn;
            Host.RunFor(1);
        }

        Assert.True(moved);
        Assert.True(WeatherEffects.Instance.FindEffect("Rain").IsEffectActive);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
