public class RepairPopup : UpgradePopupSingleton<RepairPopup>
{
    public override void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        // Set to the right animation
        upgradePopup.AnimationName = "icon";

        base.SetData(upgradeData);

        // Setup the building icon
        BanditsUtils.FitIntoBoundingBox(ref upgradePopup.Animation, BuildingPopup.MaximumSize);

        // Setup the header
        upgradePopup.HeaderText.text = upgradeData.Building.LocalizedName;

        // Setup the description
        upgradePopup.Description.text = upgradeData.Building.LocalizedDescription;

        upgradePopup.OnClose += HandlePopupClose;
    }

    private void HandlePopupClose()
    {
        BanditsSingleton<BuildingMover>.Instance.UnselectBuilding();
    }
}
