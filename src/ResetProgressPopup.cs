/*
 * A confirmation popup for resetting region progress, set up either as a reset prompt (optionally
 * for a team change) or as an enter-area prompt. Both setups act only while a region is in
 * progress; otherwise they leave the popup's text as it was. The shared private setup finds child
 * components, clears the reset flag and refreshes the collected-treasures display. Closing raises
 * OnProgressReset with that flag.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class ResetProgressPopup : PopupSingleton<ResetProgressPopup> {

    public delegate void ResetProgressPopupDelegate(bool didReset);
    public event ResetProgressPopupDelegate OnProgressReset = delegate (bool didReset) { };

    //~ Private ---------------------------------------------------------------
    private TextMeshPro description;
    private TextMeshPro buttonLabel;
    private CollectedTreasures collectedTreasures;

    private bool didReset;

    //~ PopupSingleton --------------------------------------------------------
    protected override void Init() {
        base.Init();

        AssignComponents();
    }

    //~ Implementation --------------------------------------------------------
    private void AssignComponents() {
        // Each child lookup runs only while its field is null, so calls from Init and again from
        // SetData fill only what is still missing.
        if (description == null) {
            description = GeneralUtils.FindComponentInChild<TextMeshPro>(this.gameObject, "Background/Content/Anchor/Label");
        }
        if (buttonLabel == null) {
            buttonLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(this.gameObject, "Background/Content/Anchor/Button/Label");
        }
        if (collectedTreasures == null) {
            collectedTreasures = GeneralUtils.FindComponentInChild<CollectedTreasures>(this.gameObject, "Background/Content/Anchor/CollectedTreasures");
        }
    }

    public void SetData(bool isChangingTeam) {
        if (PlayerManager.Instance.IsRegionInProgress()) {
            SetData();
            buttonLabel.text = ScriptLocalization.Get("Other/Reset");
            var nextRegionData = ZoneDataManager.Instance.FindRegion(PlayerManager.Instance.ProfileData.RegionProgress.RegionID);

            // Picks the description key: Popups/ResetProgressNormalDescription, or
            // Popups/ResetProgressChangeTeamDescription when changing team.
            string resetType = "Normal";
            if (isChangingTeam) resetType = "ChangeTeam";

            // The area text is the region's localized name. For any mastery other than Standard,
            // the localized mastery name is added in parentheses, so mastery value 1 reads the key
            // Map/Mastery2.
            if (PlayerManager.Instance.ProfileData.RegionProgress.RegionMastery == ZoneDataManager.Mastery.Standard) {
                description.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Popups/ResetProgress" + resetType + "Description"), "area", nextRegionData.LocalizedName);
            } else {
                description.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Popups/ResetProgress" + resetType + "Description"), "area", nextRegionData.LocalizedName + " (" + ScriptLocalization.Get("Map/Mastery" + ((int)PlayerManager.Instance.ProfileData.RegionProgress.RegionMastery + 1).ToString()) + ")");
            }
        }
    }

    public void SetData(int nextRegionID) {
        // nextRegionID only decides whether this setup runs; the area named comes from the region
        // currently in progress.
        if (PlayerManager.Instance.IsRegionInProgress() && nextRegionID > 0) {
            SetData();
            buttonLabel.text = ScriptLocalization.Get("Other/Enter");
            var nextRegionData = ZoneDataManager.Instance.FindRegion(PlayerManager.Instance.ProfileData.RegionProgress.RegionID);
            if (PlayerManager.Instance.ProfileData.RegionProgress.RegionMastery == ZoneDataManager.Mastery.Standard) {
                description.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Popups/ResetProgressEnterAreaDescription"), "area", nextRegionData.LocalizedName);
            } else {
                description.text = BanditsUtils.ParseStringParam(ScriptLocalization.Get("Popups/ResetProgressEnterAreaDescription"), "area", nextRegionData.LocalizedName + " (" + ScriptLocalization.Get("Map/Mastery" + ((int)PlayerManager.Instance.ProfileData.RegionProgress.RegionMastery + 1).ToString()) + ")");
            }
        }
    }

    private void SetData() {
        AssignComponents();

        // Cleared on each setup so a reset from an earlier showing isn't reported.
        didReset = false;

        collectedTreasures.SetData();
    }

    //~ Handlers --------------------------------------------------------------

    public override void ClosePopup() {
        base.ClosePopup();

        OnProgressReset(didReset);
    }

    private void HandleButtonClick() {
        // The flag is set before closing so the OnProgressReset raised in ClosePopup reports true.
        PlayerManager.Instance.ResetRegionProgress();
        didReset = true;
        ClosePopup();
    }
}
