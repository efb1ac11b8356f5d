/*
 * Drives a training tab of six Training controls: health, attack, defense, max level, speed and
 * aim. All six report success and failure clicks to the same two handlers. SetData binds the hero
 * profile to all six and fills in a localized description that names the faction's building. A
 * successful click opens TrainingPopup for that stat. A failed click opens TrainingErrorPopup with
 * the slot count. Closing TrainingPopup refreshes all six controls so they show the new training
 * state.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class AbilityTab : BanditsBehaviour
{
    public TrainingPopup TrainingPopup;

    public TrainingErrorPopup TrainingErrorPopup;

    public Training HealthTraining;

    public Training AttackTraining;

    public Training DefenseTraining;

    public Training MaxLevelTraining;

    public Training SpeedTraining;

    public Training AimTraining;

    [SerializeField] private TMPro.TextMeshPro trainingDescription = null;

    /// <summary>
    /// Stored by SetData and passed to both popups, so SetData must run before any training click
    /// can reach the handlers.
    /// </summary>
    private HeroProfile heroProfile;

    private void Awake()
    {
        // Snaps the tab to its parent's origin in x and y while keeping its own z depth.
        base.transform.localPosition = new Vector3(0f, 0f, base.transform.localPosition.z);

        // Every subscription made here is undone in OnDestroy; a Training added to the tab needs
        // both lines in both places.
        this.TrainingPopup.OnClose += this.HandleTrainingPopupClose;

        this.HealthTraining.OnTrainingClickSuccess += this.HandleTrainingClickSuccess;
        this.HealthTraining.OnTrainingClickFail += this.HandleTrainingClickFail;

        this.AttackTraining.OnTrainingClickSuccess += this.HandleTrainingClickSuccess;
        this.AttackTraining.OnTrainingClickFail += this.HandleTrainingClickFail;

        this.DefenseTraining.OnTrainingClickSuccess += this.HandleTrainingClickSuccess;
        this.DefenseTraining.OnTrainingClickFail += this.HandleTrainingClickFail;

        this.MaxLevelTraining.OnTrainingClickSuccess += this.HandleTrainingClickSuccess;
        this.MaxLevelTraining.OnTrainingClickFail += this.HandleTrainingClickFail;

        this.SpeedTraining.OnTrainingClickSuccess += this.HandleTrainingClickSuccess;
        this.SpeedTraining.OnTrainingClickFail += this.HandleTrainingClickFail;

        this.AimTraining.OnTrainingClickSuccess += this.HandleTrainingClickSuccess;
        this.AimTraining.OnTrainingClickFail += this.HandleTrainingClickFail;
    }

    private void OnDestroy()
    {
        this.TrainingPopup.OnClose -= this.HandleTrainingPopupClose;

        this.HealthTraining.OnTrainingClickSuccess -= this.HandleTrainingClickSuccess;
        this.HealthTraining.OnTrainingClickFail -= this.HandleTrainingClickFail;

        this.AttackTraining.OnTrainingClickSuccess -= this.HandleTrainingClickSuccess;
        this.AttackTraining.OnTrainingClickFail -= this.HandleTrainingClickFail;

        this.DefenseTraining.OnTrainingClickSuccess -= this.HandleTrainingClickSuccess;
        this.DefenseTraining.OnTrainingClickFail -= this.HandleTrainingClickFail;

        this.MaxLevelTraining.OnTrainingClickSuccess -= this.HandleTrainingClickSuccess;
        this.MaxLevelTraining.OnTrainingClickFail -= this.HandleTrainingClickFail;

        this.SpeedTraining.OnTrainingClickSuccess -= this.HandleTrainingClickSuccess;
        this.SpeedTraining.OnTrainingClickFail -= this.HandleTrainingClickFail;

        this.AimTraining.OnTrainingClickSuccess -= this.HandleTrainingClickSuccess;
        this.AimTraining.OnTrainingClickFail -= this.HandleTrainingClickFail;
    }

    public void SetData(HeroProfile heroProfile)
    {
        this.heroProfile = heroProfile;

        // Colliders and full saturation are restored first, so a grey, disabled state left over
        // from a previous hero does not carry over to this one.
        GeneralUtils.ToggleCollider(this.HealthTraining.gameObject, true);
        GeneralUtils.ToggleCollider(this.AttackTraining.gameObject, true);
        GeneralUtils.ToggleCollider(this.DefenseTraining.gameObject, true);
        GeneralUtils.ToggleCollider(this.MaxLevelTraining.gameObject, true);
        GeneralUtils.ToggleCollider(this.SpeedTraining.gameObject, true);
        GeneralUtils.ToggleCollider(this.AimTraining.gameObject, true);

        GeneralUtils.SetMaterialFloat(this.HealthTraining.gameObject, "_Sat", 1f);
        GeneralUtils.SetMaterialFloat(this.AttackTraining.gameObject, "_Sat", 1f);
        GeneralUtils.SetMaterialFloat(this.DefenseTraining.gameObject, "_Sat", 1f);
        GeneralUtils.SetMaterialFloat(this.MaxLevelTraining.gameObject, "_Sat", 1f);
        GeneralUtils.SetMaterialFloat(this.SpeedTraining.gameObject, "_Sat", 1f);
        GeneralUtils.SetMaterialFloat(this.AimTraining.gameObject, "_Sat", 1f);

        // Each Training fills in its own activeSlots here; the check below reads them, so it must
        // come after these calls.
        this.HealthTraining.SetData(heroProfile);
        this.AttackTraining.SetData(heroProfile);
        this.DefenseTraining.SetData(heroProfile);
        this.MaxLevelTraining.SetData(heroProfile);
        this.SpeedTraining.SetData(heroProfile);
        this.AimTraining.SetData(heroProfile);

        // When none of the six has an active slot, the whole tab is disabled. For example,
        // activeSlots of 0 everywhere drops every collider and sets "_Sat" to 0.1, while a single
        // slot of 1 anywhere keeps all six usable.
        if (this.HealthTraining.activeSlots == 0 && this.AttackTraining.activeSlots == 0 && this.DefenseTraining.activeSlots == 0 && this.MaxLevelTraining.activeSlots == 0 && this.SpeedTraining.activeSlots == 0 && this.AimTraining.activeSlots == 0)
        {
            GeneralUtils.ToggleCollider(this.HealthTraining.gameObject, false);
            GeneralUtils.ToggleCollider(this.AttackTraining.gameObject, false);
            GeneralUtils.ToggleCollider(this.DefenseTraining.gameObject, false);
            GeneralUtils.ToggleCollider(this.MaxLevelTraining.gameObject, false);
            GeneralUtils.ToggleCollider(this.SpeedTraining.gameObject, false);
            GeneralUtils.ToggleCollider(this.AimTraining.gameObject, false);

            GeneralUtils.SetMaterialFloat(this.HealthTraining.gameObject, "_Sat", 0.1f);
            GeneralUtils.SetMaterialFloat(this.AttackTraining.gameObject, "_Sat", 0.1f);
            GeneralUtils.SetMaterialFloat(this.DefenseTraining.gameObject, "_Sat", 0.1f);
            GeneralUtils.SetMaterialFloat(this.MaxLevelTraining.gameObject, "_Sat", 0.1f);
            GeneralUtils.SetMaterialFloat(this.SpeedTraining.gameObject, "_Sat", 0.1f);
            GeneralUtils.SetMaterialFloat(this.AimTraining.gameObject, "_Sat", 0.1f);
        }

        // The hero's class and tier select the HeroData record; its faction is then mapped to a
        // building.
        CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
        BuildingDataManager.BuildingData buildingData = BanditsUtils.FactionToBuilding(heroData.ClassData.Faction);
        // The localized "Town/TrainingTab" text gets its "building" parameter replaced by that
        // building's localized name.
        string description = ScriptLocalization.Get("Town/TrainingTab", false);
        description = BanditsUtils.ParseStringParam(description, "building", buildingData.LocalizedName);
        this.trainingDescription.text = description;
    }

    public void RefreshData()
    {
    }

    /// <summary>
    /// The stat shown in the popup comes from training.StatType, while statName and statIncrease
    /// are the display strings sent by the Training that was clicked.
    /// </summary>
    private void HandleTrainingClickSuccess(Training training, int activeSlots, string statName, string statIncrease)
    {
        this.TrainingPopup.SetData(this.heroProfile, training.StatType, statName, statIncrease);
        this.TrainingPopup.OpenPopup();
    }

    /// <summary>
    /// Only activeSlots is used here; the error popup is given the profile and that count.
    /// </summary>
    private void HandleTrainingClickFail(Training training, int activeSlots, string statName, string statIncrease)
    {
        this.TrainingErrorPopup.SetData(this.heroProfile, activeSlots);
        this.TrainingErrorPopup.OpenPopup();
    }

    private void HandleTrainingPopupClose()
    {
        // Each control is redrawn with true, because a training begun in the popup can change the
        // slot state of all six.
        this.HealthTraining.RefreshData(true);
        this.AttackTraining.RefreshData(true);
        this.DefenseTraining.RefreshData(true);
        this.MaxLevelTraining.RefreshData(true);
        this.SpeedTraining.RefreshData(true);
        this.AimTraining.RefreshData(true);
    }
}
