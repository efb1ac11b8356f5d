/*
 * Adds a capacity bar to the upgrade popup. It compares the level param of the previous rank, this
 * rank and the building's maximum rank.
 */
using DisableLogging;
using System;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class UpgradeFactionPopup : UpgradePopupSingleton<UpgradeFactionPopup>
{
    [Serializable]
    public class Bar
    {
        public tk2dClippedSprite Fill;
        public tk2dClippedSprite Highlight;
        public TMPro.TextMeshPro Value;
    }

    public Bar Capacity;

    public override void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        base.SetData(upgradeData);

        BuildingDataManager.UpgradeData previousUpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindUpgrade(upgradeData.Building.Type, upgradeData.Rank - 1);
        // If there is no previous rank, the bar is left as it was.
        if (previousUpgradeData != null)
        {
            BuildingDataManager.UpgradeData maxUpgradeData = BanditsSingleton<BuildingDataManager>.Instance.FindMaxUpgrade(upgradeData.Building.Type);

            int previousCapacityLevel = int.Parse(previousUpgradeData.Params["level"]);
            int nextCapacityLevel = int.Parse(upgradeData.Params["level"]);
            int maxCapacityLevel = int.Parse(maxUpgradeData.Params["level"]);

            // Fill shows the current level and Highlight shows the next level, each as a fraction
            // of the maximum; e.g. levels 2 and 3 out of 5 clip to 0.4 and 0.6, and the label
            // reads 2+1.
            Capacity.Fill.clipTopRight = new Vector2((1.0f * previousCapacityLevel) / maxCapacityLevel, 1.0f);
            Capacity.Highlight.clipTopRight = new Vector2((1.0f * nextCapacityLevel) / maxCapacityLevel, 1.0f);
            GeneralUtils.SetMaterialFloat(Capacity.Highlight.gameObject, "_Val", 1.25f, true);

            Capacity.Value.SetText("{0}+{1}", previousCapacityLevel, nextCapacityLevel - previousCapacityLevel);
        }
    }
}
