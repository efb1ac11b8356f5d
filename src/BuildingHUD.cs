using UnityEngine;

/// <summary>
/// The buttons around the selected building: enter it, see its info, repair or upgrade it, or finish its work
/// now. Each button sends its message here.
/// </summary>
public class BuildingHUD : BanditsSceneSingleton<BuildingHUD>
{
    #region Public Members
    public GameObject EnterButton;
    public GameObject InfoButton;
    public GameObject UpgradeButton;
    public GameObject FinishButton;
    #endregion

    #region Public Properties
    public Building CurrentBuilding { get; private set; }

    public bool IsShown { get; private set; }
    #endregion

    #region Public Methods
    public void ShowHUD(Building building)
    {
        CurrentBuilding = building;
        IsShown = true;
        gameObject.SetActive(true);
        transform.position = building.transform.position;

        bool built = building.Profile != null && building.Profile.BuildingRank > 0;
        GeneralUtils.ToggleGameObject(EnterButton, built && !building.IsWorking);
        GeneralUtils.ToggleGameObject(InfoButton, built);
        GeneralUtils.ToggleGameObject(UpgradeButton, !building.IsWorking && building.NextUpgradeData != null);
        GeneralUtils.ToggleGameObject(FinishButton, building.IsWorking);
    }

    public void HideHUD()
    {
        IsShown = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the building (its menu or its crafting).
    /// </summary>
    public void HandleEnterClick()
    {
        if (CurrentBuilding == null)
        {
            return;
        }

        Building building = CurrentBuilding;
        HideHUD();
        building.Controller.Activate();
        building.Controller.Open();
    }

    public void HandleInfoClick()
    {
        if (CurrentBuilding == null || CurrentBuilding.UpgradeData == null)
        {
            return;
        }

        if (CurrentBuilding is CraftingBuilding)
        {
            BanditsSingleton<InfoCraftingPopup>.Instance.SetData(CurrentBuilding.UpgradeData);
            BanditsSingleton<InfoCraftingPopup>.Instance.OpenInfoPopup();
        }
        else
        {
            BanditsSingleton<NewBuildingPopup>.Instance.SetInfoData(CurrentBuilding.UpgradeData);
            BanditsSingleton<NewBuildingPopup>.Instance.OpenPopup();
        }
    }

    /// <summary>
    /// Repairs a rank-0 building, or upgrades a built one; with another building already at work, offers to
    /// finish that one first.
    /// </summary>
    public void HandleUpgradeClick()
    {
        Building building = CurrentBuilding;
        if (building == null)
        {
            return;
        }

        Building busy = BanditsSingleton<BuildingManager>.Instance.FindRepairingOrUpgradingBuilding();
        if (busy != null)
        {
            BanditsSingleton<FinishPopup>.Instance.SetData(busy, true);
            BanditsSingleton<FinishPopup>.Instance.OpenWoodPopup();
            return;
        }

        if (!building.ReachRequiredLevel)
        {
            building.ShowRequireLevelNotice();
            return;
        }

        BuildingDataManager.UpgradeData next = building.NextUpgradeData;
        if (next == null)
        {
            return;
        }

        HideHUD();

        if (building.Profile.BuildingRank == 0)
        {
            OpenUpgradePopup<RepairPopup>(next);
        }
        else if (building is ResourceGeneratorBuilding)
        {
            OpenUpgradePopup<UpgradeGeneratorPopup>(next);
        }
        else if (building is CraftingBuilding)
        {
            OpenUpgradePopup<UpgradeCraftingPopup>(next);
        }
        else if (building is FactionBuilding)
        {
            OpenUpgradePopup<UpgradeFactionPopup>(next);
        }
        else if (building is LaboratoryBuilding)
        {
            OpenUpgradePopup<UpgradeLabPopup>(next);
        }
        else if (building is StorageBuilding)
        {
            OpenUpgradePopup<UpgradeStoragePopup>(next);
        }
        else
        {
            BanditsSingleton<NewBuildingPopup>.Instance.SetUpgradeData(next);
            BanditsSingleton<NewBuildingPopup>.Instance.OpenPopup();
        }
    }

    public void HandleFinishClick()
    {
        if (CurrentBuilding != null && CurrentBuilding.IsWorking)
        {
            BanditsSingleton<FinishPopup>.Instance.SetData(CurrentBuilding, false);
            BanditsSingleton<FinishPopup>.Instance.OpenWoodPopup();
        }
    }
    #endregion

    #region Private Methods
    private static void OpenUpgradePopup<T>(BuildingDataManager.UpgradeData upgradeData) where T : UpgradePopupSingleton<T>
    {
        BanditsSingleton<T>.Instance.SetData(upgradeData);
        BanditsSingleton<T>.Instance.OpenUpgradePopup();
    }
    #endregion
}
