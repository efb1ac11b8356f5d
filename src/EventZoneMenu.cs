/*
 * Drives the event-chapter menu: it shows the current chapter's gacha offer, its reward table and
 * four mastery buttons, and records the player's chosen mastery. Init finds the child widgets by
 * path, subscribes to their clicks and hides the object. OpenMenu shows the menu, increments
 * CameraDrag.EnableInput, pushes a backdrop state and fills every widget from the current chapter.
 * CloseMenu undoes those steps, so the two calls must stay paired. Changing mastery while event
 * progress exists goes through a reset popup, and the requested choice waits in cachedMastery
 * until the popup reports back.
 */
using UnityEngine;

public class EventZoneMenu : BanditsSceneSingleton<EventZoneMenu> {
  private EventGachaBoxOffer eventGachaBox;
  private EventRewardTable eventRewardTable;
  private TMPro.TextMeshPro difficultyLabel;
  private MasteryButton masteryButtonNormal;
  private MasteryButton masteryButtonVeteran;
  private MasteryButton masteryButtonElite;
  private MasteryButton masteryButtonChampion;

  /// <summary>
  /// Mastery requested while the reset popup is open. It is applied only if HandleProgressReset
  /// reports a reset.
  /// </summary>
  private ZoneDataManager.Mastery cachedMastery;
  
  protected override void Init() {
    base.Init();

    // The subscriptions below dereference these components, so they must be found first.
    AssignComponents();

    BanditsSingleton<EventRegionPopup>.Instance.Popup.OnPopupOpen += HandlePopupOpen;

    eventGachaBox.OnButtonClick += HandleButtonClick;

    masteryButtonNormal.OnClick += HandleMasteryClick;
    masteryButtonVeteran.OnClick += HandleMasteryClick;
    masteryButtonElite.OnClick += HandleMasteryClick;
    masteryButtonChampion.OnClick += HandleMasteryClick;
    
    // Deactivating after subscribing keeps the menu hidden but wired up until OpenMenu.
    this.gameObject.SetActive(false);
  } // end Init

  protected override void OnDestroy() {
    base.OnDestroy();

    // The popup singleton may already be gone during teardown, so its unsubscribe is guarded. The
    // child widgets' unsubscribes are not.
    if(BanditsSingleton<EventRegionPopup>.Initialized) {
      BanditsSingleton<EventRegionPopup>.Instance.Popup.OnPopupOpen -= HandlePopupOpen;
    }

    eventGachaBox.OnButtonClick -= HandleButtonClick;

    masteryButtonNormal.OnClick -= HandleMasteryClick;
    masteryButtonVeteran.OnClick -= HandleMasteryClick;
    masteryButtonElite.OnClick -= HandleMasteryClick;
    masteryButtonChampion.OnClick -= HandleMasteryClick;
  } // end OnDestroy

  /// <summary>
  /// Each field is looked up only while still null, so repeated calls keep existing references.
  /// Paths are relative to this object.
  /// </summary>
  private void AssignComponents() {
    if(eventGachaBox == null) {
      eventGachaBox = GeneralUtils.FindComponentInChild<EventGachaBoxOffer>(gameObject, "BottomCenter/SlicedBox/Background/Content/EventGachaBoxOffer");      
    }

    if(eventRewardTable == null) {
      eventRewardTable = GeneralUtils.FindComponentInChild<EventRewardTable>(gameObject, "BottomCenter/SlicedBox/Background/Content/EventRewardTable");      
    }
    
    if(masteryButtonNormal == null) {
      masteryButtonNormal = GeneralUtils.FindComponentInChild<MasteryButton>(gameObject, "MasterySelection/Background/Content/LowerCenter/MasteryButtonNormal");      
    }

    if(masteryButtonVeteran == null) {
      masteryButtonVeteran = GeneralUtils.FindComponentInChild<MasteryButton>(gameObject, "MasterySelection/Background/Content/LowerCenter/MasteryButtonVeteran");      
    }

    if(masteryButtonElite == null) {
      masteryButtonElite = GeneralUtils.FindComponentInChild<MasteryButton>(gameObject, "MasterySelection/Background/Content/LowerCenter/MasteryButtonElite");      
    }

    if(masteryButtonChampion == null) {
      masteryButtonChampion = GeneralUtils.FindComponentInChild<MasteryButton>(gameObject, "MasterySelection/Background/Content/LowerCenter/MasteryButtonChampion");      
    }
    
    if(difficultyLabel == null) {
      difficultyLabel = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(gameObject, "MasterySelection/Background/Content/TopCenter/Label");
    }
  } // end AssignComponents

  public void OpenMenu() {
    this.gameObject.SetActive(true);

    // Incremented here and decremented in CloseMenu. An unpaired call leaves the counter off by
    // one.
    BanditsSingleton<CameraDrag>.Instance.EnableInput++;
    
    // Places the backdrop one unit further along z than this menu, on the same layer. CloseMenu
    // pops it.
    BanditsSingleton<Backdrop>.Instance.PushState(Backdrop.StateType.Show,
                                                  transform.position.z + 1.0f,
                                                  this.gameObject.layer);

    EventDataManager.ChapterData chapterData = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;
    
    BanditsSingleton<EventRegionPopup>.Instance.SetData(chapterData);
    
    eventGachaBox.SetData(chapterData);
    
    eventRewardTable.RefreshData(chapterData);
    
    // The item name is pluralized by appending "s".
    difficultyLabel.text = "Earn more " + chapterData.ItemData.LocalizedName + "s on higher difficulties!";
    
    // Button-to-mastery mapping: Normal is Bronze, Veteran is Silver, Elite is Gold and Champion
    // is Champion. SelectMastery uses the same mapping.
    masteryButtonNormal.SetData(chapterData.ZoneData, ZoneDataManager.Mastery.Bronze);
    masteryButtonVeteran.SetData(chapterData.ZoneData, ZoneDataManager.Mastery.Silver);
    masteryButtonElite.SetData(chapterData.ZoneData, ZoneDataManager.Mastery.Gold);
    masteryButtonChampion.SetData(chapterData.ZoneData, ZoneDataManager.Mastery.Champion);

    // Restores the saved mastery, so its button shows as selected on each open.
    SelectMastery(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentMastery);
  } // end OpenMenu
  
  public void CloseMenu() {
    this.gameObject.SetActive(false);
    
    BanditsSingleton<CameraDrag>.Instance.EnableInput--;
    
    BanditsSingleton<Backdrop>.Instance.PopState();
  } // end CloseMenu
  
  #region Event Callbacks
  /// <summary>
  /// Pops a backdrop state whenever the region popup opens.
  /// </summary>
  private void HandlePopupOpen() {
    BanditsSingleton<Backdrop>.Instance.PopState();
  } // end HandlePopupOpen

  private void HandleButtonClick() {
    BanditsSingleton<GameManager>.Instance.SetFlag("EventOpenGachaMenu", true);
    BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene");
  } // end HandleButtonClick

  private void HandleMasteryClick(ZoneDataManager.Mastery currentMastery) {
    // Clicking the already-saved mastery just reapplies it, with no confirmation.
    if(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentMastery == currentMastery) {
      SelectMastery(currentMastery);
    }
    else {
      ZoneDataManager.RegionData regionData = BanditsSingleton<EventDataManager>.Instance.CurrentChapter.ZoneData.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentRegion);

      // Confirmation is needed past the first region, or when a region run is in progress in the
      // current region. For example, region 1 with no run in progress switches at once.
      if(regionData.Region > 1 ||
        (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress() &&
          BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID == regionData.ID)) {
        cachedMastery = currentMastery;

        // The popup is given the current mastery, not the requested one. HandleProgressReset is
        // subscribed before the popup opens.
        BanditsSingleton<ResetEventPopup>.Instance.SetDataDifficulty(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentMastery);
        BanditsSingleton<ResetEventPopup>.Instance.OnProgressReset += HandleProgressReset;
        BanditsSingleton<ResetEventPopup>.Instance.OpenPopup();
      }
      else {
        SelectMastery(currentMastery);
      }
    }
  } // end HandleMasteryClick
  
  /// <summary>
  /// On a confirmed reset, applies the cached mastery and refreshes the region popup. A declined
  /// reset keeps the old mastery.
  /// </summary>
  private void HandleProgressReset(bool didReset) {
    if(didReset) {
      SelectMastery(cachedMastery);
      BanditsSingleton<EventRegionPopup>.Instance.SetData(BanditsSingleton<EventDataManager>.Instance.CurrentChapter);
    }
  } // end HandleProgressReset
  #endregion

  #region Private Methods
  /// <summary>
  /// Writes the mastery to both GameManager and the event profile, clears all four buttons, then
  /// highlights the matching one. Mastery.All leaves none highlighted.
  /// </summary>
  private void SelectMastery(ZoneDataManager.Mastery currentMastery) {
    BanditsSingleton<GameManager>.Instance.CurrentMastery = currentMastery;
    
    BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.CurrentMastery = currentMastery;

    ToggleMasterySelection(masteryButtonNormal, false);
    ToggleMasterySelection(masteryButtonVeteran, false);
    ToggleMasterySelection(masteryButtonElite, false);
    ToggleMasterySelection(masteryButtonChampion, false);
    
    switch(currentMastery) {
    case ZoneDataManager.Mastery.All: return;
    case ZoneDataManager.Mastery.Bronze: ToggleMasterySelection(masteryButtonNormal, true); break;
    case ZoneDataManager.Mastery.Silver: ToggleMasterySelection(masteryButtonVeteran, true); break;
    case ZoneDataManager.Mastery.Gold: ToggleMasterySelection(masteryButtonElite, true); break;
    case ZoneDataManager.Mastery.Champion: ToggleMasterySelection(masteryButtonChampion, true); break;
    }
  } // end SelectMastery

  /// <summary>
  /// A selected button loses its collider and gets a grey (0.5) tint. An unselected one gets its
  /// collider back and turns white. Buttons whose Enabled is false are left untouched.
  /// </summary>
  private void ToggleMasterySelection(MasteryButton masteryButton, bool toggle) {
    if(masteryButton.Enabled) {
      GeneralUtils.ToggleCollider(masteryButton.gameObject, !toggle);
      
      if(toggle) {
        GeneralUtils.SetColor3(masteryButton.gameObject, new Color(0.5f, 0.5f, 0.5f), true);
      }
      else {
        GeneralUtils.SetColor3(masteryButton.gameObject, new Color(1.0f, 1.0f, 1.0f), true);
      }
    }
  } // end ToggleMasterySelection
  #endregion
} // end EventZoneMenu
