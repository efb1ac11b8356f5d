/*
 * Fills a popup saying a hero cannot train until the building tied to the hero's faction is
 * repaired or upgraded. SetData reads that building's rank, shows repair text at rank 0 and
 * upgrade text otherwise, and plays the building's icon animation at the next rank, scaled to fit
 * MaximumSize.
 */
using UnityEngine;

using TMPro;

public class TrainingErrorPopup : WoodPopup
{
    /// <summary>
    /// Bounding box that the building icon animation is scaled into.
    /// </summary>
    public static Vector2 MaximumSize = new Vector2(70f, 70f);

    public SkeletonAnimation Animation;
    public TextMeshPro Description;

    protected override void Awake()
    {
        base.Awake();

        // Centres the popup in x and y while keeping its depth.
        this.transform.localPosition = new Vector3(0, 0, this.transform.localPosition.z);
    }

    public void SetData(HeroProfile heroProfile, int activeSlots)
    {
        CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroProfile.HeroClass);
        BuildingDataManager.BuildingData buildingData = classData.Faction.FactionToBuilding();
        int buildingLevel = classData.Faction.FactionToBuildingProfile().BuildingRank;
        int buildingLevelToBuild = buildingLevel + 1; // level of building to build (upgrade building)

        // Rank 0 needs a repair rather than an upgrade, so the text carries no rank number.
        if (buildingLevel == 0)
        {
            HeaderText.text = I2.Loc.ScriptLocalization.Get("Town/TrainingRepairTitle");
            Description.text = I2.Loc.ScriptLocalization.Get("Town/TrainingRepairDescription");

            Description.text = Description.text.ParseStringParam("building", buildingData.LocalizedName);
            Description.text = Description.text.ParseStringParam("hero", classData.Character.LocalizedName);
        }
        else
        {
            HeaderText.text = I2.Loc.ScriptLocalization.Get("Town/TrainingUpgradeTitle");
            Description.text = I2.Loc.ScriptLocalization.Get("Town/TrainingUpgradeDescription");

            Description.text = Description.text.ParseStringParam("building", buildingData.LocalizedName);
            Description.text = Description.text.ParseStringParam("rank", buildingLevelToBuild.ToString());

            Description.text = Description.text.ParseStringParam("hero", classData.Character.LocalizedName);
        }

        Animation.skeletonDataAsset = BanditsSingleton<BuildingAssetManager>.Instance.AnimationForName(buildingData.Type);
        // Skin follows the rank to be built: a rank 2 building shows "rank3", and an unrepaired
        // one "rank1".
        Animation.initialSkinName = "rank" + buildingLevelToBuild;
        Animation.AnimationName = "icon";
        Animation.Reset();

        BanditsUtils.FitIntoBoundingBox(ref Animation, MaximumSize);
    }
}
