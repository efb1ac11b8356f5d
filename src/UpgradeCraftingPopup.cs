/*
 * Extends the upgrade popup to show which item an upgrade rank unlocks. It does this by comparing
 * the unlockA, unlockB and unlockC flags of this rank against those of the previous rank.
 */
using DisableLogging;
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class UpgradeCraftingPopup : UpgradePopupSingleton<UpgradeCraftingPopup>
{
    public GameObject UnlockFrame;
    public tk2dSprite Unlock;

    public override void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        base.SetData(upgradeData);

        // Handle unlocked items.
        string unlockSlot = string.Empty;

        // The first flag that goes from 0 in the previous rank to 1 in this rank names the slot.
        // Flags are checked in A, B, C order, so only one slot is reported. If no previous rank is
        // found, no slot is chosen and the frame is hidden.
        BuildingDataManager.UpgradeData previousUpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindUpgrade(upgradeData.Building.Type, upgradeData.Rank - 1);
        if (previousUpgradeData != null)
        {
            if (int.Parse(previousUpgradeData.Params["unlockA"]) == 0 && int.Parse(upgradeData.Params["unlockA"]) == 1)
            {
                unlockSlot = "itemA";
            } else if (int.Parse(previousUpgradeData.Params["unlockB"]) == 0 && int.Parse(upgradeData.Params["unlockB"]) == 1)
            {
                unlockSlot = "itemB";
            }
            else if (int.Parse(previousUpgradeData.Params["unlockC"]) == 0 && int.Parse(upgradeData.Params["unlockC"]) == 1)
            {
                unlockSlot = "itemC";
            }
        }

        if (unlockSlot != string.Empty)
        {
            UnlockFrame.SetActive(true);

            // The slot name is a key into the building's params that gives the item id. If no item
            // matches, the frame stays visible and keeps its earlier icon.
            ItemDataManager.ItemData itemData = BanditsSingleton<ItemDataManager>.Instance.FindItem(upgradeData.Building.Params[unlockSlot]);
            if (itemData != null)
            {
                itemData.SetIcon(Unlock, BanditsUtils.IconType.Small);
            }
        }
        else
        {
            UnlockFrame.SetActive(false);
        }
    }
}
