/*
 * Builds and runs the campaign map scene. Start sets up the map story, creates a ZoneMap for each
 * campaign zone and, for a raid-boss chapter, an event button, then chooses where the camera
 * looks. Clicking a zone makes it the current map, expands it, hides the other zones, opens the
 * zone popup, turns on the backdrop collider, pans the camera in and increments CameraDrag's
 * EnableInput. Clicking the same zone again runs the backdrop handler, which reverses those steps
 * and brings back only unlocked zones. Popup events keep the zone popup and the region popup from
 * showing together, and the story starts on the first scene-loaded event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using S13Audio;
using TMPro;

public class ZoneMapManager : BanditsSceneSingleton<ZoneMapManager>
{
    #region Constants
    private const float TweenTime = 0.5f;
    #endregion

    #region Zones
    public GameObject ZoneContainer;

    public ZonePopup ZonePopup;

    /// <summary>
    /// One entry per campaign zone, in ParsedZones order; used to hide, restore and find zones by
    /// ZoneData.
    /// </summary>
    private List<ZoneMap> ZoneMaps = new List<ZoneMap>();

    /// <summary>
    /// The expanded zone, or null when none is open.
    /// </summary>
    private ZoneMap CurrentMap;
    #endregion

    #region Panels
    public Heroes HeroesMenu;
    #endregion

    #region Input
    [SerializeField]
    private GameObject zoneBackdrop;

    /// <summary>
    /// Zoom applied to the camera when the map opens, before any pan.
    /// </summary>
    public float DefaultZoom = 0.75f;
    #endregion

    #region Testing
    /// <summary>
    /// Checkpoint override that is used only in the editor.
    /// </summary>
    public string StartCheckpoint;
    #endregion

    private void Start()
    {
        // set the start checkpoint
        if(Application.isEditor && Debug.isDebugBuild && !string.IsNullOrEmpty(this.StartCheckpoint))
        {
            // Runs only in the editor, in a debug build, with a non-empty StartCheckpoint, and it
            // sets MapStoryEx before SetupStory reads it just below.
            BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.MapStoryEx = this.StartCheckpoint;
        }

        // setup map story checkpoints
        BanditsSingleton<DefaultStoryDelegate>.Instance.SetupStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.MapStoryEx);

        // register listener
        BanditsSingleton<SceneManager>.Instance.OnSceneLoaded += this.HandleSceneLoaded;

        // load zone button prefab
        GameObject buttonPrefab = Resources.Load<GameObject>("Map/Zone");

        // loop through zone data
        for (int i = 0; i < BanditsSingleton<ZoneDataManager>.Instance.ParsedZones.Count; i++)
        {
            ZoneDataManager.ZoneData zoneData = BanditsSingleton<ZoneDataManager>.Instance.ParsedZones[i];

            // Only campaign zones get a ZoneMap; other zone types are skipped here and again in
            // the fallback camera search.
            if (zoneData.ZoneType == ZoneDataManager.ZoneType.Campaign)
            {
                // create zone button gameobject and set parent
                GameObject zoneMapObject = Instantiate(buttonPrefab) as GameObject;
                // Parented before SetData, which applies the flag position as a local position
                // under this container.
                zoneMapObject.transform.parent = this.ZoneContainer.transform;

                // get and store zone button component
                ZoneMap zoneMap = zoneMapObject.GetComponent<ZoneMap>();
                zoneMap.SetData(zoneData);
                // Removed for each zone in OnDestroy.
                zoneMap.OnZoneClick += this.HandleZoneClick;
                this.ZoneMaps.Add(zoneMap);
            }
        }

        // get the active chapter
        EventDataManager.ChapterData chapterData = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;
        // Remaining time in CurrentTime's units: until StartTime for a preview, otherwise until
        // StartTime + Length. For example, StartTime 100, Length 50 and CurrentTime 120 give 30.
        int chapterTimer = 0;
        bool isPreview = false;
        if (chapterData == null)
        {
            // Falls back to the visible chapter when there is no current one.
            chapterData = BanditsSingleton<EventDataManager>.Instance.VisibleChapter;
        }

        // make sure chapter data is valid
        EventZoneButton chapterButton = null;
        if (chapterData == null)
        {
            // dont show event button
        }
        else if (chapterData.Type == EventDataManager.ChapterType.PvP)
        {
            // A PvP chapter is dropped, so it gets no button and the camera code below treats it
            // as having no chapter.
            chapterData = null;
        }
        else if (chapterData.StartTime > BanditsSingleton<GameManager>.Instance.CurrentTime)
        {
            // show countdown until event start
            isPreview = true;
            chapterTimer = chapterData.StartTime - BanditsSingleton<GameManager>.Instance.CurrentTime;
        }
        else
        {
            // show event end countdown
            chapterTimer = chapterData.StartTime + chapterData.Length - BanditsSingleton<GameManager>.Instance.CurrentTime;
        }

        // Only raid-boss chapters get an event button; every other case leaves chapterButton null.
        if (chapterData == null)
        {

        }
        else if (chapterData.Type == EventDataManager.ChapterType.RaidBoss)
        {
            // load event button prefab
            GameObject eventButtonPrefab = Resources.Load<GameObject>("Map/Event");
            GameObject eventButtonObject = Instantiate(eventButtonPrefab) as GameObject;
            eventButtonObject.transform.SetParent(this.ZoneContainer.transform);

            // get and store zone button component
            chapterButton = eventButtonObject.GetComponent<EventZoneButton>();
            // The button gets the chapter's zone, the remaining time and whether the event is
            // still a preview.
            chapterButton.SetData(chapterData.ZoneData, chapterTimer, isPreview);
        }

        BanditsSingleton<CameraDrag>.Instance.SetZoom(this.DefaultZoom);

        // focus the map on the proper stage
        if (BanditsSingleton<GameManager>.Instance.FindFlag("EventVisitMap") && chapterButton != null)
        {
            // The flag is cleared, so jumping to the event and opening its menu happen once each
            // time the flag is set.
            BanditsSingleton<GameManager>.Instance.SetFlag("EventVisitMap", false);

            // focus on zone and ready team
            BanditsSingleton<CameraDrag>.Instance.transform.position = new Vector3(chapterButton.transform.position.x,
                chapterButton.transform.position.y, BanditsSingleton<CameraDrag>.Instance.transform.position.z);
            BanditsSingleton<EventZoneMenu>.Instance.OpenMenu();
        }
        else if (BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID > 0)
        {
            // A positive RegionID means a region is in progress, and the camera pans toward the
            // zone that holds it.
            ZoneDataManager.ZoneData progressZone = BanditsSingleton<ZoneDataManager>.Instance.FindZoneWithRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID);

            // focus on active zone if not in an event
            if(chapterData == null)
            {
                // Found by ZoneData reference; the null check skips the pan when no ZoneMap
                // matches.
                ZoneMap progressZoneMap = this.ZoneMaps.Find(x => x.ZoneData == progressZone);

                if(progressZoneMap != null)
                {
                    BanditsSingleton<CameraDrag>.Instance.PanCamera(progressZoneMap.transform.position.
                        Vector3To2(), ZoneMapManager.TweenTime);
                }
            }
            // focus on event if active zone is in the event zone
            else if(chapterData.ZoneData == progressZone)
            {
                // Equal references mean the in-progress region lies in the event's zone, so the
                // event button is the pan target.
                BanditsSingleton<CameraDrag>.Instance.PanCamera(chapterButton.transform.position.
                        Vector3To2(), ZoneMapManager.TweenTime);
            }
        }
        else
        {
            // focus on the first incomplete zone
            for (int i = 0; i < BanditsSingleton<ZoneDataManager>.Instance.ParsedZones.Count; i++)
            {
                ZoneDataManager.ZoneData zoneData = BanditsSingleton<ZoneDataManager>.Instance.ParsedZones[i];

                if(zoneData.ZoneType == ZoneDataManager.ZoneType.Campaign)
                {
                    // A zone is incomplete when its last region is not complete at Bronze; with
                    // five regions, only the fifth is checked.
                    bool isIncomplete = !BanditsSingleton<PlayerManager>.Instance.IsRegionComplete(zoneData.ZoneRegions[zoneData.ZoneRegions.Count - 1], ZoneDataManager.Mastery.Bronze);

                    // pan to first incomplete zone
                    if(isIncomplete)
                    {
                        ZoneMap foundZone = this.ZoneMaps.Find(x => x.ZoneData == zoneData);
                        BanditsSingleton<CameraDrag>.Instance.PanCamera(foundZone.transform.position.
                            Vector3To2(), ZoneMapManager.TweenTime);
                        // Stops at the first incomplete zone in ParsedZones order; if every zone
                        // is complete, no pan happens.
                        break;
                    }
                }
            }
        }

        // The backdrop collider starts off and is turned on only while a zone is open.
        GeneralUtils.ToggleCollider(this.zoneBackdrop, false);

        // register backdrop events
        BanditsSingleton<CampaignRegionPopup>.Instance.Popup.OnPopupOpen += this.HandleRegionPopupOpen;
        // Both popup handlers are removed in OnDestroy, but only while the popup singleton and its
        // Popup still exist.
        BanditsSingleton<CampaignRegionPopup>.Instance.Popup.OnPopupClose += this.HandleRegionPopupClose;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        for(int i = 0; i < this.ZoneMaps.Count; i++)
        {
            ZoneMap zoneMap = this.ZoneMaps[i];
            // Each zone's click handler is removed so zones do not hold on to this manager.
            zoneMap.OnZoneClick -= this.HandleZoneClick;
        }

        if (BanditsSingleton<CampaignRegionPopup>.Initialized && BanditsSingleton<CampaignRegionPopup>.Instance.Popup != null)
        {
            BanditsSingleton<CampaignRegionPopup>.Instance.Popup.OnPopupOpen -= this.HandleRegionPopupOpen;
        }

        if (BanditsSingleton<CampaignRegionPopup>.Initialized && BanditsSingleton<CampaignRegionPopup>.Instance.Popup != null)
        {
            BanditsSingleton<CampaignRegionPopup>.Instance.Popup.OnPopupClose -= this.HandleRegionPopupClose;
        }
    }

    /// <summary>
    /// Handles a scene being loaded.
    /// </summary>
    private void HandleSceneLoaded()
    {
        // Unsubscribes at once, so the story starts only on the first scene-loaded event after
        // Start.
        BanditsSingleton<SceneManager>.Instance.OnSceneLoaded -= this.HandleSceneLoaded;

        // start the map story
        BanditsSingleton<DefaultStoryDelegate>.Instance.StartStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.MapStoryEx);
    }

    private void HandleTownClick()
    {
        BanditsSingleton<SceneManager>.Instance.TransitionToScene("TownScene", false);
    }

    private void HandleZoneClick(ZoneMap zoneButton)
    {
        // A second click on the open zone collapses it through the backdrop handler instead of
        // reopening it.
        if (this.CurrentMap == zoneButton)
        {
            this.HandleZoneBackdropClick();
        }
        else
        {
            // The new zone is expanded, and every other ZoneMap is deactivated whatever its unlock
            // state.
            this.CurrentMap = zoneButton;

            // Hide Zone
            this.CurrentMap.ToggleZone(true);
            for (int i = 0; i < this.ZoneMaps.Count; i++)
            {
                ZoneMap zoneMap = this.ZoneMaps[i];
                if (zoneMap != this.CurrentMap)
                {
                    zoneMap.gameObject.SetActive(false);
                }
            }

            // show zone popup
            this.ZonePopup.SetData(zoneButton.ZoneData);
            // SetData runs before OpenPopup, so the popup slides in already showing this zone.
            this.ZonePopup.OpenPopup();

            // enable input
            GeneralUtils.ToggleCollider(this.zoneBackdrop, true);

            // focus camera on zone button
            BanditsSingleton<CameraDrag>.Instance.PanCamera(zoneButton.FocusPosition.Vector3To2(), zoneButton.FocusZoom, ZoneMapManager.TweenTime);
            // Incremented on open and decremented in HandleZoneBackdropClick, so each open is
            // paired with one close.
            BanditsSingleton<CameraDrag>.Instance.EnableInput++;

            // play SFX
            AudioManager.Instance.PlayAudio("ui_map_nodes_popup");
        }
    }

    private void HandleRegionPopupOpen()
    {
        // The zone popup slides out while a region popup is open and slides back when it closes.
        this.ZonePopup.ClosePopup();
    }

    private void HandleRegionPopupClose()
    {
        this.ZonePopup.OpenPopup();
    }

    private void OpenMasteryPopup()
    {
        BanditsSingleton<MasteryPopup>.Instance.OpenPopup();
        // Reads CurrentMap, so it needs a zone to be open.
        BanditsSingleton<MasteryPopup>.Instance.SetData(this.CurrentMap.ZoneData);
    }

    /// <summary>
    /// Reverses HandleZoneClick: collapses the current zone, restores the others, closes the popup,
    /// turns off the backdrop and returns the camera.
    /// </summary>
    private void HandleZoneBackdropClick()
    {
        // hide current map and show the rest
        this.CurrentMap.ToggleZone(false);

        for (int i = 0; i < this.ZoneMaps.Count; i++)
        {
            ZoneMap zoneMap = this.ZoneMaps[i];
            if (zoneMap != this.CurrentMap)
            {
                // Uses the same unlock test as ZoneMap.RefreshData, so locked zones stay hidden.
                bool isUnlocked = BanditsSingleton<PlayerManager>.Instance.IsZoneUnlocked(zoneMap.ZoneData, ZoneDataManager.Mastery.Bronze) || BanditsSingleton<DebugProfile>.Instance.UnlockCampaign;
                if (isUnlocked)
                {
                    zoneMap.gameObject.SetActive(true);
                }
            }
        }

        // Cleared after the loop, which compares each zone against it.
        this.CurrentMap = null;

        // hide the zone popup
        this.ZonePopup.ClosePopup();

        // disable input
        GeneralUtils.ToggleCollider(this.zoneBackdrop, false);

        // return camera back to where it was
        BanditsSingleton<CameraDrag>.Instance.ReturnCamera();
        BanditsSingleton<CameraDrag>.Instance.EnableInput--;
    }
}
