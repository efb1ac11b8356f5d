/*
 * Sets up the capacity bar of an upgrade popup for the currently selected storage building.
 * SetData runs the base setup first, then looks up the building type's previous rank and its
 * maximum upgrade. Both bars are drawn as a share of that maximum, with the highlight extending
 * past the fill. The copper resource gets its own sprite; any other resource restores the original
 * sprites cached from the first call.
 */
using DisableLogging;
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class UpgradeStoragePopup : UpgradePopupSingleton<UpgradeStoragePopup>
{
    [Serializable]
    public class Bar
    {
        public tk2dClippedSprite Fill;
        public tk2dClippedSprite Highlight;
        public TMPro.TextMeshPro Value;
        public TMPro.TextMeshPro Title;
    }

    public Bar Capacity;

    /// <summary>
    /// A value of -1 means the original sprites have not been captured yet.
    /// </summary>
    private int defaultFillSpriteId = -1;
    private int defaultHighlightSpriteId = -1;

    public override void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        base.SetData(upgradeData);

        // If no lower rank exists, the bar keeps whatever state it already had.
        BuildingDataManager.UpgradeData previousUpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindUpgrade(upgradeData.Building.Type, upgradeData.Rank - 1);
        if (previousUpgradeData != null)
        {
            StorageBuilding storageBuilding = BanditsSingleton<BuildingMover>.Instance.CurrentSelection as StorageBuilding;

            // The defaults are cached before any SetSprite call, so they are the original sprites
            // and never the copper one.
            if (defaultFillSpriteId < 0)
            {
                defaultFillSpriteId = Capacity.Fill.spriteId;
                defaultHighlightSpriteId = Capacity.Highlight.spriteId;
            }

            if (storageBuilding.ResourceID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
            {
                Capacity.Fill.SetSprite("upgradeCopperFill");
                Capacity.Highlight.SetSprite("upgradeCopperFill");
            }
            else
            {
                Capacity.Fill.SetSprite(defaultFillSpriteId);
                Capacity.Highlight.SetSprite(defaultHighlightSpriteId);
            }

            ResourceDataManager.ResourceData resourceData = BanditsSingleton<ResourceDataManager>.Instance.FindResource(storageBuilding.ResourceID);

            BuildingDataManager.UpgradeData maxUpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindMaxUpgrade(upgradeData.Building.Type);

            // For example, base 100 with capacities of 200, 400 and 900 gives 300, 500 and 1000.
            int previousCapacityLevel = int.Parse(previousUpgradeData.Params["capacity"]) + resourceData.BaseCapacity;
            int nextCapacityLevel = int.Parse(upgradeData.Params["capacity"]) + resourceData.BaseCapacity;
            int maxCapacityLevel = int.Parse(maxUpgradeData.Params["capacity"]) + resourceData.BaseCapacity;

            // With those numbers the fill clips at 0.3 and the highlight at 0.5, so the highlight
            // shows the added part.
            Capacity.Fill.clipTopRight = new Vector2((1.0f * previousCapacityLevel) / maxCapacityLevel, 1.0f);
            Capacity.Highlight.clipTopRight = new Vector2((1.0f * nextCapacityLevel) / maxCapacityLevel, 1.0f);
            GeneralUtils.SetMaterialFloat(Capacity.Highlight.gameObject, "_Val", 1.25f, true);

            // With the same numbers this reads "300+200".
            Capacity.Value.SetText("{0}+{1}", previousCapacityLevel, nextCapacityLevel - previousCapacityLevel);

            Capacity.Title.text = I2.Loc.ScriptLocalization.Town.StorageCapacity.Replace("@param(building)", storageBuilding.BuildingData.LocalizedName);
        }
    }
}
