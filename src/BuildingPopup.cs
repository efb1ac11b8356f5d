using UnityEngine;
using TMPro;

/// <summary>
/// Base of the popups about a building's upgrade (info and upgrade): the building's animation, name and
/// description.
/// </summary>
public class BuildingPopup : WoodPopup
{
    #region Public Members
    public SkeletonAnimation Animation;
    public TextMeshPro Name;
    public TextMeshPro Description;
    public static Vector2 MaximumSize = new Vector2(150f, 120f);
    #endregion

    #region Public Properties
    public BuildingDataManager.UpgradeData UpgradeData { get; private set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Shows the building of the upgrade, with its animation loaded from the building's assets.
    /// </summary>
    public virtual void SetData(BuildingDataManager.UpgradeData upgradeData)
    {
        UpgradeData = upgradeData;

        SkeletonDataAsset animationAsset = BanditsSingleton<BuildingAssetManager>.Instance.AnimationForName(upgradeData.Building.Type);
        if (Animation != null && animationAsset != null)
        {
            Animation.skeletonDataAsset = animationAsset;
            Animation.initialSkinName = "rank" + Mathf.Max(1, upgradeData.Rank);
            Animation.Reset();
        }
    }
    #endregion
}
