/*
 * A confirmation popup for resetting event progress, with a difficulty variant and a loss variant
 * that differ in text and in which root is visible. When it closes, it raises OnProgressReset with
 * whether the player chose to reset.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

public class ResetEventPopup : PopupSingleton<ResetEventPopup> {

    public delegate void ResetEventPopupDelegate(bool didReset);
    /// <summary>
    /// Starts with an empty handler, so raising the event needs no null check.
    /// </summary>
    public event ResetEventPopupDelegate OnProgressReset = delegate (bool didReset) { };

    //~ Private ---------------------------------------------------------------
    private TextMeshPro description;
    private GameObject difficultyRoot;
    private GameObject lossRoot;

    private bool didReset;

    //~ PopupSingleton --------------------------------------------------------
    protected override void Init() {
        base.Init();

        AssignComponents();
    }

    //~ Implementation --------------------------------------------------------
    private void AssignComponents() {
        // Each child lookup by path runs only while its field is still null, so repeated calls
        // reuse what was already found.
        if (description == null) {
            description = GeneralUtils.FindComponentInChild<TextMeshPro>(this.gameObject, "Background/Content/Anchor/Label");
        }
        if (difficultyRoot == null) {
            difficultyRoot = this.transform.FindChild("Background/Content/Anchor/Difficulty").gameObject;
        }
        if (lossRoot == null) {
            lossRoot = this.transform.FindChild("Background/Content/Anchor/Loss").gameObject;
        }
    }

    public void SetDataDifficulty(ZoneDataManager.Mastery currentMastery) {
        // Cleared on each setup so a reset from an earlier showing isn't reported again.
        didReset = false;

        SetDescription(ScriptLocalization.Get("Popups/ResetProgressEventDifficulty"), GameManager.Instance.CurrentMastery, BanditsSingleton<EventDataManager>.Instance.CurrentChapter);

        difficultyRoot.SetActive(true);
        lossRoot.SetActive(false);
    }

    public void SetDataLoss() {
        didReset = false;

        SetDescription(ScriptLocalization.Get("Popups/ResetProgressEventLoss"), GameManager.Instance.CurrentMastery, GameManager.Instance.CurrentChapter);

        difficultyRoot.SetActive(false);
        lossRoot.SetActive(true);
    }

    private void SetDescription(string baseString, ZoneDataManager.Mastery currentMastery, EventDataManager.ChapterData chapterData) {
        // Fills the difficulty placeholder from the key Map/Mastery plus the mastery's enum value
        // plus one, so value 0 gives Map/Mastery1. It then fills the chapter placeholder with the
        // chapter's localized name.
        description.text = BanditsUtils.ParseStringParam(BanditsUtils.ParseStringParam(baseString, "difficulty", ScriptLocalization.Get("Map/Mastery" + ((int)currentMastery + 1).ToString())), "chapter", chapterData.LocalizedName);
    }
    //~ Handlers --------------------------------------------------------------

    public override void ClosePopup() {
        base.ClosePopup();

        OnProgressReset(didReset);
    }

    private void HandleNoClick() {
        didReset = false;
        ClosePopup();
    }

    private void HandleResetClick() {
        PlayerManager.Instance.ResetRegionProgress();
        // After the reset, the event profile's current region goes back to 1. The flag is set
        // before closing so listeners receive true.
        PlayerManager.Instance.ProfileData.EventProfile.CurrentRegion = 1;
        didReset = true;
        ClosePopup();
    }
}
