using UnityEngine;

/// <summary>
/// Offers to finish a building's work at once for gold (by the time it has left). Opened for a building at
/// work, or for the building that keeps another from starting.
/// </summary>
public class FinishPopup : WoodPopupSingleton<FinishPopup>
{
    public TMPro.TextMeshPro Description;
    public IconAlignment Cost;

    public Building Building { get; private set; }

    public bool OtherBuilding { get; private set; }

    public int GoldCost
    {
        get { return (Building != null) ? BanditsUtils.TimeToGoldConversion(Building.WorkRemaining) : 0; }
    }

    public void SetData(Building building, bool otherBuilding)
    {
        Building = building;
        OtherBuilding = otherBuilding;

        if (Description != null)
        {
            Description.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Get(otherBuilding ? "Popups/FinishOtherDescription" : "Popups/FinishDescription"), "building", building.BuildingData.LocalizedName);
        }
        if (Cost != null)
        {
            Cost.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.GoldID), GoldCost);
        }
    }

    /// <summary>
    /// Pays the gold and finishes the work; short of gold, offers more.
    /// </summary>
    public void HandleFinishClick()
    {
        if (Building == null || !Building.IsWorking)
        {
            CloseWoodPopup();
            return;
        }

        int goldID = BanditsSingleton<ResourceDataManager>.Instance.GoldID;
        int cost = GoldCost;
        if (!BanditsSingleton<GameManager>.Instance.FreeGoldCosts && BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(goldID) < cost)
        {
            CloseWoodPopup();
            BanditsSingleton<MoreGoldPopup>.Instance.OpenPopup(cost);
            return;
        }

        if (!BanditsSingleton<GameManager>.Instance.FreeGoldCosts)
        {
            PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Finish Work", "Finish Popup", PlayerManager.TransactionRecord.AcquireType.Earned, true);
            BanditsSingleton<PlayerManager>.Instance.AddResource(goldID, -cost, record, "Finish Popup");
        }

        Building.FinishWork();
        BanditsSingleton<PlayerManager>.Instance.Save();
        CloseWoodPopup();
    }

    public void HandleCancelClick()
    {
        CloseWoodPopup();
    }
}
