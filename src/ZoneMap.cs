/*
 * Runs one campaign zone on the map. SetData places the zone at its flag position and spawns one
 * region button per zone region, each linked to the position of the one before it; RefreshData
 * then shows or hides the zone by its unlock state and picks flag sprites, label and collider size
 * from mastery and completion. ToggleZone switches between the collapsed flag and the expanded
 * region view and runs the Expand coroutine, which tweens every path and region button in or out.
 * The shared TeamMarker singleton is reparented onto the flag content or onto the in-progress
 * region button, depending on that expanded state. Mastery-cache changes for this zone trigger a
 * refresh.
 */
#region Using Declarations
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using TMPro;
using UnityEngine;
#endregion

/// <summary>
/// A screen space button that controls a zone.
/// </summary>
public class ZoneMap : BanditsBehaviour
{
    #region Constants
    /// <summary>
    /// Pause between starting one path or region tween and the next while expanding, which staggers
    /// the pop-in; collapsing uses no pauses.
    /// </summary>
    private const float ExpandIncrement = 0.01f;

    /// <summary>
    /// Local height of the team marker above a region button while the zone is expanded.
    /// </summary>
    private const float RegionYOffset = 30f;

    /// <summary>
    /// Local height of the team marker above the flag content while the zone is collapsed.
    /// </summary>
    private const float ZoneYOffset = 75f;

    /// <summary>
    /// Local z given to the team marker in both placements.
    /// </summary>
    private const float MarkerZ = -100f;
    #endregion

    #region Variables
    private GameObject content;

    private BoxCollider buttonCollider;

    private tk2dSprite pole;

    private tk2dSprite flag;

    private TextMeshPro label;

    /// <summary>
    /// Set by ToggleZone; it picks the marker placement in RefreshTeamMarker and the tween
    /// direction, ease and speed in Expand.
    /// </summary>
    private bool isExpanded;
    #endregion

    #region Event Registries
    public delegate void ZoneButtonZoneDelegate(ZoneMap zoneButton);

    /// <summary>
    /// Starts with an empty handler, so HandleZoneClick can invoke it with no null check.
    /// </summary>
    public event ZoneButtonZoneDelegate OnZoneClick = (ZoneMap zonebutton) => { };
    #endregion

    #region Expand
    /// <summary>
    /// Tweens started by the latest Expand run, kept so the next run can kill them before it starts
    /// its own.
    /// </summary>
    private List<Tweener> expandTweens = new List<Tweener>();
    #endregion

    #region Constructor
    /// <summary>
    /// Collider size while the zone is unlocked but not complete.
    /// </summary>
    private static Vector3 ButtonColliderActiveSize = new Vector3(68f, 102f, 1f);

    /// <summary>
    /// Smaller collider size used once the zone is complete at its cached mastery.
    /// </summary>
    private static Vector3 ButtonColliderCompleteSize = new Vector3(58f, 82f, 1f);
    #endregion

    #region Getters and Setters
    public List<RegionButton> Regions { get; private set; }

    public ZoneDataManager.ZoneData ZoneData { get; private set; }

    /// <summary>
    /// Camera target: the zone's world x and y offset by its CameraPosition, at a fixed z of -2.
    /// </summary>
    public Vector3 FocusPosition
    {
        get
        {
            return new Vector3(this.transform.position.x + this.ZoneData.CameraPosition.x,
                this.transform.position.y + this.ZoneData.CameraPosition.y,
                -2f);
        }
    }

    public float FocusZoom
    {
        get
        {
            return this.ZoneData.CameraZoom;
        }
    }
    #endregion

    private void Awake()
    {
        // AssignComponents fills only fields that are still null, so the second call from SetData
        // repeats no lookups.
        this.AssignComponents();
    }

    private void Start()
    {
        // Subscribed here and removed in OnDestroy; the handler ignores changes for other zone
        // IDs.
        BanditsSingleton<PlayerManager>.Instance.OnCacheMasteryChange += this.HandleCacheMasteryChange;
    }

    private void OnDestroy()
    {
        // Unsubscribes only while the PlayerManager singleton reports Initialized, so teardown
        // does not touch Instance once it is gone.
        if(BanditsSingleton<PlayerManager>.Initialized)
        {
            BanditsSingleton<PlayerManager>.Instance.OnCacheMasteryChange -= this.HandleCacheMasteryChange;
        }
    }

    /// <summary>
    /// Assigns the various component variables.
    /// </summary>
    private void AssignComponents()
    {
        // Each lookup runs only while its field is null, so repeated calls keep the references
        // already found; paths are relative to this transform.
        if (this.content == null)
        {
            this.content = this.transform.FindChild("Button/Content").gameObject;
        }

        if (this.buttonCollider == null)
        {
            this.buttonCollider = this.gameObject.FindComponentInChild<BoxCollider>("Button");
        }

        if (this.pole == null)
        {
            this.pole = this.gameObject.FindComponentInChild<tk2dSprite>("Button/Content/Pole");
        }

        if (this.flag == null)
        {
            this.flag = this.gameObject.FindComponentInChild<tk2dSprite>("Button/Content/Flag");
        }

        if (this.label == null)
        {
            this.label = this.gameObject.FindComponentInChild<TextMeshPro>("Button/Content/Label");
        }

        if (this.Regions == null)
        {
            // Created once here, so SetData can append region buttons to it.
            this.Regions = new List<RegionButton>();
        }
    }

    /// <summary>
    /// Sets the zone's data.
    /// </summary>
    public void SetData(ZoneDataManager.ZoneData zoneData)
    {
        this.ZoneData = zoneData;
        this.AssignComponents();

        // FlagPosition is applied as a local position, relative to the container the object was
        // parented to before SetData.
        this.transform.localPosition = zoneData.FlagPosition;
        this.name = zoneData.Zone;

        // load region button prefab
        GameObject regionButtonPrefab = Resources.Load<GameObject>("Map/Region");

        // get a reference to regions parent
        GameObject regionsParent = this.transform.FindChild("Regions").gameObject;

        // loop through all of the zones regions
        for (int i = 0; i < zoneData.ZoneRegions.Count; i++)
        {
            // Each pass makes a button from the Map/Region prefab under the Regions child and adds
            // it to Regions in zone-region order.
            ZoneDataManager.RegionData regionData = zoneData.ZoneRegions[i];

            // instantiate the region button
            GameObject regionButtonObject = Instantiate(regionButtonPrefab);
            regionButtonObject.transform.parent = regionsParent.transform;
            
            // store and set up region button component
            RegionButton regionButtonComponent = regionButtonObject.GetComponent<RegionButton>();
            // The first region button gets the zone's own position and each later one gets the
            // previous button's position; for example, region 2 gets region 1's. This needs
            // Regions to hold only the buttons this loop has added, so that Regions[i - 1] is the
            // one made in the last pass.
            Vector3 previousPosition = i == 0 ? this.transform.position : this.Regions[i - 1].transform.position;
            // The second argument is true only for the last region, where i equals Count - 1.
            regionButtonComponent.SetData(this.ZoneData.ZoneRegions[i], i == this.ZoneData.ZoneRegions.Count - 1, previousPosition);
            this.Regions.Add(regionButtonComponent);
        }

        // Runs after every region button exists, since the refresh also refreshes each region and
        // places the marker.
        this.RefreshData();
    }

    /// <summary>
    /// Refreshes the zone's data.
    /// </summary>
    public void RefreshData()
    {
        // A zone counts as unlocked at Bronze mastery, and every zone counts as unlocked when the
        // debug profile's UnlockCampaign is set.
        bool isUnlocked = BanditsSingleton<PlayerManager>.Instance.IsZoneUnlocked(this.ZoneData, ZoneDataManager.Mastery.Bronze) || BanditsSingleton<DebugProfile>.Instance.UnlockCampaign;
        if (isUnlocked)
        {
            this.gameObject.SetActive(true);
            
            // update flag graphics
            ZoneDataManager.Mastery zoneMastery = BanditsSingleton<PlayerManager>.Instance.FindZoneCachedMastery(this.ZoneData.ID);
            // The sprite name is the mastery's integer value plus one, so a mastery value of 0
            // gives "flagMastery1".
            this.pole.SetSprite("flagMastery" + ((int)zoneMastery + 1));

            // Completion is checked at the zone's current cached mastery, not at a fixed level, so
            // a higher mastery can switch the flag back to active.
            bool isZoneComplete = BanditsSingleton<PlayerManager>.Instance.IsZoneComplete(this.ZoneData, zoneMastery);
            if (isZoneComplete)
            {
                this.flag.SetSprite("flagComplete");
                this.content.transform.localScale = new Vector3(1f, 1f, 1f);
                this.buttonCollider.size = ZoneMap.ButtonColliderCompleteSize;
            }
            else
            {
                this.flag.SetSprite("flagActive");
                this.content.transform.localScale = new Vector3(1f, 1f, 1f);
                this.buttonCollider.size = ZoneMap.ButtonColliderActiveSize;
            }

            this.label.text = this.ZoneData.Label;
        }
        else
        {
            // A locked zone deactivates its whole GameObject, but the region refresh and marker
            // placement below still run.
            this.gameObject.SetActive(false);
        }

        // refresh data for each region within the zone
        for (int i = 0; i < this.Regions.Count; i++)
        {
            this.Regions[i].RefreshData();
        }

        // position team marker
        this.RefreshTeamMarker();
    }

    /// <summary>
    /// Toggles the zone on/off.
    /// </summary>
    public void ToggleZone(bool toggle)
    {
        this.isExpanded = toggle;
        // The flag's collider is off while the zone is expanded and back on once it collapses.
        this.buttonCollider.enabled = !toggle;

        // The marker is placed before the tweens start, so it jumps to the region button or back
        // to the flag as soon as the state flips.
        this.RefreshTeamMarker();

        // Stopping the running Expand first keeps only one instance going; the new run then kills
        // the tweens the stopped run had already started.
        this.StopCoroutine("Expand");
        this.StartCoroutine("Expand");
    }

    /// <summary>
    /// Refreshes the team marker position.
    /// </summary>
    private void RefreshTeamMarker()
    {
        // The marker is changed only when a region is in progress, that region is found, it
        // belongs to this zone, and the recorded region mastery equals this zone's cached mastery.
        // If only the mastery differs, the marker is hidden when it is tied to that region.
        if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
        {
            ZoneDataManager.RegionData inProgressRegion = BanditsSingleton<ZoneDataManager>.Instance.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID);
            if (inProgressRegion != null)
            {
                if (inProgressRegion.Zone.ID == this.ZoneData.ID)
                {
                    ZoneDataManager.Mastery zoneMastery = BanditsSingleton<PlayerManager>.Instance.FindZoneCachedMastery(this.ZoneData.ID);
                    
                    // make sure the region progress is correct
                    if (BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionMastery == zoneMastery)
                    {
                        // show the team marker and position it properly
                        BanditsSingleton<TeamMarker>.Instance.gameObject.SetActive(true);
                        // The region ID is stored on the marker so the mismatch branch below can
                        // tell whether the marker still belongs to this region.
                        BanditsSingleton<TeamMarker>.Instance.RegionProgressID = inProgressRegion.ID;

                        if(this.isExpanded)
                        {
                            // Matches by reference against the RegionData each button was given in
                            // SetData.
                            RegionButton regionButton = this.Regions.Find(x => x.RegionData == inProgressRegion);
                            BanditsSingleton<TeamMarker>.Instance.Refresh();
                            // Local position and scale are reset after reparenting, so the marker
                            // sits at the set offset and its size follows the new parent's scale.
                            BanditsSingleton<TeamMarker>.Instance.transform.parent = regionButton.transform;
                            BanditsSingleton<TeamMarker>.Instance.transform.localPosition = new Vector3(0f, ZoneMap.RegionYOffset, ZoneMap.MarkerZ);
                            BanditsSingleton<TeamMarker>.Instance.transform.localScale = Vector3.one;
                        }
                        else
                        {
                            BanditsSingleton<TeamMarker>.Instance.Refresh();
                            // Collapsed zones carry the marker on the flag content, above the flag
                            // by ZoneYOffset.
                            BanditsSingleton<TeamMarker>.Instance.transform.parent = this.content.transform;
                            BanditsSingleton<TeamMarker>.Instance.transform.localPosition = new Vector3(0f, ZoneMap.ZoneYOffset, ZoneMap.MarkerZ);
                            BanditsSingleton<TeamMarker>.Instance.transform.localScale = Vector3.one;
                        }
                    }
                    else
                    {
                        // hide team marker
                        if(BanditsSingleton<TeamMarker>.Instance.RegionProgressID == inProgressRegion.ID)
                        {
                            // Hides the marker only when its RegionProgressID matches this
                            // in-progress region's ID.
                            BanditsSingleton<TeamMarker>.Instance.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// On each ToggleZone, this kills the earlier tweens and then, region by region, tweens every
    /// path and then the region button. Expanding tweens them to scale 1 with a bounce over 0.5 s,
    /// 0.01 s apart; collapsing tweens x and y to 0 linearly over 0.2 s with no pauses.
    /// </summary>
    private IEnumerator Expand()
    {
        // kill previous expand tweens
        foreach(Tweener tweener in this.expandTweens)
        {
            tweener.Kill();
        }

        // clear the expand tween list
        this.expandTweens.Clear();

        // set expanded tween parameters
        Vector3 scale = this.isExpanded ? Vector3.one : new Vector3(0f, 0f, 1f);
        EaseType easeType = this.isExpanded ? EaseType.EaseOutBounce : EaseType.Linear;
        float pathSpeed = this.isExpanded ? 0.5f : 0.2f;
        float regionSpeed = this.isExpanded ? 0.5f : 0.2f;

        // expand region paths and buttons
        for (int j = 0; j < this.Regions.Count; j++)
        {
            foreach (GameObject path in this.Regions[j].Paths)
            {
                // The object and the expanded flag travel to the callbacks as parms: ExpandStart
                // activates the object as it starts growing, and ExpandComplete deactivates it
                // only after it has shrunk.
                this.expandTweens.Add(HOTween.To(path.transform, pathSpeed, new TweenParms().AutoKill(true).
                    OnStart(this.ExpandStart, path, this.isExpanded).
                    OnComplete(this.ExpandComplete, path, this.isExpanded).
                    Prop("localScale", scale).Ease(easeType)));

                if (this.isExpanded)
                {
                    // Each path adds a pause, so a region with 2 paths delays its own button by
                    // two increments and pushes every later region back.
                    yield return new WaitForSeconds(ZoneMap.ExpandIncrement);
                }
            }

            this.expandTweens.Add(HOTween.To(this.Regions[j].transform, regionSpeed, new TweenParms().AutoKill(true).
                    OnStart(this.ExpandStart, this.Regions[j].gameObject, this.isExpanded).
                    OnComplete(this.ExpandComplete, this.Regions[j].gameObject, this.isExpanded).
                    Prop("localScale", scale).Ease(easeType)));

            if (this.isExpanded)
            {
                yield return new WaitForSeconds(ZoneMap.ExpandIncrement);
            }
        }

        // stop tween path SFX
        if(this.isExpanded)
        {
            // Stops the tracked ui_map_nodes_popup sound once every expand tween has been started;
            // collapsing leaves it alone.
            BanditsSingleton<AudioHelper>.Instance.StopAudioWithTracking("ui_map_nodes_popup");
        }
    }

    private void ExpandStart(TweenEvent callbackData)
    {
        // parms is the object array given to OnStart or OnComplete: the GameObject at index 0 and
        // the expanded flag at index 1.
        GameObject currentRegion = (GameObject)((object[])callbackData.parms)[0];
        bool activeState = (bool)((object[])callbackData.parms)[1];
        // Only activation happens when a tween starts; deactivation waits for ExpandComplete.
        if (activeState == true)
        {
            currentRegion.SetActive(activeState);
        }
    }

    private void ExpandComplete(TweenEvent callbackData)
    {
        GameObject currentRegion = (GameObject)((object[])callbackData.parms)[0];
        bool activeState = (bool)((object[])callbackData.parms)[1];
        // Only deactivation happens on completion, so a collapsing object stays visible until it
        // reaches scale 0.
        if (activeState == false)
        {
            currentRegion.SetActive(activeState);
        }
    }

    /// <summary>
    /// Handles a zone click.
    /// </summary>
    private void HandleZoneClick()
    {
        // Passes this zone to the OnZoneClick listeners.
        this.OnZoneClick(this);
    }

    private void HandleCacheMasteryChange(int zoneID)
    {
        // Cache changes for other zones are ignored.
        if (zoneID == this.ZoneData.ID)
        {
            this.RefreshData();
        }
    }
}
