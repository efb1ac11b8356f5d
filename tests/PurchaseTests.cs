using System.IO;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    private static void BuyGold()
    {
        MoreGoldPopup.Instance.OpenPopup(100);
        MoreGoldPopup.Instance.PurchaseButton.GetComponent<tk2dUIItem>().SimulateClick();
        Host.RunFor(2);
    }

    [Fact]
    public void GoldBoughtAwayFromTownIsDeliveredOnlyWhenPaidAndOnlyOnce()
    {
        DuelTests.StartTownDuel("TrainingDuel", "Thief");
        BuyGold();

        Assert.Equal(50, PlayerManager.Instance.FindResourceQuantity(4));
        Prime31.GoogleIAB.PayNextPurchase();
        BuyGold();
        Assert.Equal(350, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.Single(Directory.GetFiles(Path.Combine(Host.DataFolder, "server"), "*-receipt-*"));
        BuyGold();
        Assert.Equal(350, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AStarterPackPaidInAnEarlierSessionIsDeliveredOnceAtTheNextStartAndStaysBought()
    {
        Game.NewPlayer();
        Game.Boot();
        Assert.NotNull(GameObject.Find("StarterPackHUD"));
        Prime31.GoogleIAB.PayEarlierPurchase("com.studio.bandits.starterpack");
        Game.Boot();
        Host.RunFor(2);

        MarketDataManager.BanditsProduct pack = MarketDataManager.Instance.FindInAppProduct("StarterPack");
        Assert.True(PlayerManager.Instance.IsOneTimeProductPurchased(pack.ID));
        Assert.False(pack.CanPurchase());
        Assert.Null(GameObject.Find("StarterPackHUD"));
        Assert.Equal(150, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.Equal(3, PlayerManager.Instance.FindItemQuantity(ItemDataManager.Instance.FindItem("Emerald").ID));
        Game.Boot();
        Host.RunFor(2);
        Assert.Equal(150, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.Null(GameObject.Find("StarterPackHUD"));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void GoldBoughtInTheTownsMarketIsDeliveredOnlyWhenPaid()
    {
        Game.NewPlayer();
        Game.Boot();
        Game.Tap("StarterPackHUD");
        ResourceItem gold = TownUIManager.Instance.MarketMenu.ResourceItems.Find(x => x.InAppProduct != null && x.InAppProduct.Name == "GoldLarge");
        Assert.Contains(TownUIManager.Instance.MarketMenu.ResourceItems, x => x.InAppProduct != null && x.InAppProduct.Name == "StarterPack");
        Game.Tap(gold);
        Host.RunFor(2);

        Assert.Equal(50, PlayerManager.Instance.FindResourceQuantity(4));
        Prime31.GoogleIAB.PayNextPurchase();
        Game.Tap(gold);
        Host.RunFor(2);
        Assert.Equal(350, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AResourceProductIsBoughtForGoldAsAShareOfTheStorage()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.SetResource(1, 0, Game.Record(), "Test");
        Game.Tap("HUD/Right/Market");
        Game.Tap("Menus/Market/Tabs/Resources");
        ResourceItem half = TownUIManager.Instance.MarketMenu.ResourceItems.Find(x => x.Product != null && x.Product.Name == "CopperHalf");
        int amount = ResourceDataManager.Instance.FindResource(1).Capacity / 2;
        int price = ResourceDataManager.Instance.ResourceToGoldConversion(ResourceDataManager.Instance.FindResource(1), amount);
        half.GetComponent<tk2dUIItem>().SimulateClick();

        Assert.Equal(amount, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Equal(50 - price, PlayerManager.Instance.FindResourceQuantity(4));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
