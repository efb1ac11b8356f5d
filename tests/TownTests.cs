using UnityEngine;
using Xunit;

public class TownTests
{
    private static Building Tap(string buildingType)
    {
        Building building = BuildingManager.Instance.FindBuilding(buildingType);
        BuildingMover.Instance.TapBuilding(building);
        Host.RunFrame();
        return building;
    }

    private static void Spend<T>() where T : UpgradePopupSingleton<T>
    {
        UpgradePopupSingleton<T>.Instance.GetComponent<UpgradePopup>().ResourceButton.gameObject.SendMessage("ResourcesSpendButtonClick");
        Host.RunFrame();
    }

    [Fact]
    public void ARepairedBuildingRanksUpAfterItsTimeAndItsBowIsUntied()
    {
        Game.NewPlayer();
        Game.Boot();
        Building cottage = Tap("Cottage");
        BuildingHUD.Instance.HandleUpgradeClick();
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
    }
}
