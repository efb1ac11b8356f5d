/*
 * Adds generation rate and capacity bars to the upgrade popup for a resource generator. Each bar
 * compares the previous rank, this rank and the maximum rank's params. The building is read from
 * BuildingMover's current selection, so that selection must be a ResourceGeneratorBuilding when
 * SetData runs. If there is no previous rank, both bars are left untouched.
 */
using DisableLogging;
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class UpgradeGeneratorPopup : UpgradePopupSingleton<UpgradeGeneratorPopup>
{
    [Serializable]
    public class Bar
    {
        public tk2dClippedSprite Fill;
        public tk2dClippedSprite Highlight;
        public TMPro.TextMeshPro Value;
    }

    public Bar GenerationRate;
    public Bar Capacity;

    public override void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        base.SetData(upgradeData);

        BuildingDataManager.UpgradeData previousUpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindUpgrade(upgradeData.Building.Type, upgradeData.Rank - 1);
        if (previousUpgradeData != null)
        {
            ResourceGeneratorBuilding generatorBuilding = BanditsSingleton<BuildingMover>.Instance.CurrentSelection as ResourceGeneratorBuilding;

            // Copper generators switch all four bar sprites to the copper fill; for other
            // resources the sprites stay as they are.
            if (generatorBuilding.ResourceID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
            {
                GenerationRate.Fill.SetSprite("upgradeCopperFill");
                GenerationRate.Highlight.SetSprite("upgradeCopperFill");
                Capacity.Fill.SetSprite("upgradeCopperFill");
                Capacity.Highlight.SetSprite("upgradeCopperFill");
            }

            BuildingDataManager.UpgradeData maxUpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindMaxUpgrade(upgradeData.Building.Type);

            int previousGenerationRateLevel = int.Parse(previousUpgradeData.Params["generation"]);
            int nextGenerationRateLevel = int.Parse(upgradeData.Params["generation"]);
            int maxGenerationRateLevel = int.Parse(maxUpgradeData.Params["generation"]);

            // Fill is the old rate over the maximum and Highlight is the new rate; e.g. previous
            // 4, next 6 and maximum 10 clip to 0.4 and 0.6, and the label reads 4+2/hour.
            GenerationRate.Fill.clipTopRight = new Vector2((1.0f * previousGenerationRateLevel) / maxGenerationRateLevel, 1.0f);
            GenerationRate.Highlight.clipTopRight = new Vector2((1.0f * nextGenerationRateLevel) / maxGenerationRateLevel, 1.0f);
            GeneralUtils.SetMaterialFloat(GenerationRate.Highlight.gameObject, "_Val", 1.25f, true);

            GenerationRate.Value.SetText("{0}+{1}/hour", previousGenerationRateLevel, nextGenerationRateLevel - previousGenerationRateLevel);

            // Capacity follows the same scheme using the capacity param, without the per-hour
            // suffix.
            int previousCapacityLevel = int.Parse(previousUpgradeData.Params["capacity"]);
            int nextCapacityLevel = int.Parse(upgradeData.Params["capacity"]);
            int maxCapacityLevel = int.Parse(maxUpgradeData.Params["capacity"]);

            Capacity.Fill.clipTopRight = new Vector2((1.0f * previousCapacityLevel) / maxCapacityLevel, 1.0f);
            Capacity.Highlight.clipTopRight = new Vector2((1.0f * nextCapacityLevel) / maxCapacityLevel, 1.0f);
            GeneralUtils.SetMaterialFloat(Capacity.Highlight.gameObject, "_Val", 1.25f, true);

            Capacity.Value.SetText("{0}+{1}", previousCapacityLevel, nextCapacityLevel - previousCapacityLevel);
        }
    }
}
