/*
 * Places one region node on the campaign map, builds a dotted path of prefab segments along a
 * curve from the previous node, and styles the node from the player's cached mastery and unlock
 * state. SetData positions the node, creates its path objects and styles it through RefreshData,
 * then leaves the node and its paths inactive at zero scale. RefreshData reads RegionData, so it
 * needs a prior SetData, and it can be called again later to re-style the node. Clicking the node
 * stores the zone's mastery in GameManager before opening the region popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> Represents a single region node in the map, with a variety of states to handle. </summary>
public class RegionButton : BanditsBehaviour
{
    #region Constants

    /// <summary>
    /// Approximate world distance between path segments; SetData uses it to work out the segment
    /// count.
    /// </summary>
    private const float PathIncrement                           = 15f;

    #endregion

    #region Public Properties

    public ZoneDataManager.RegionData RegionData                { get; private set; }
    /// <summary>
    /// Path segment objects created by SetData; RefreshData fades them together with the node.
    /// </summary>
    public List<GameObject> Paths                               { get; private set; }

    #endregion

    #region Private Properties

    private tk2dSprite baseSprite                               { get; set; }
    private tk2dSprite stateSprite                              { get; set; }
    private tk2dSprite activeSprite                             { get; set; }
    private bool isBoss                                         { get; set; }

    #endregion

    #region Unity

    private void Awake()
    {
        AssignComponents();
    }

    #endregion

    #region Private Methods

    private void AssignComponents()
    {
        if (Paths == null)
        {
            Paths = new List<GameObject>();
        }
        if (baseSprite == null)
        {
            baseSprite = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Base");
        }
        if (stateSprite == null)
        {
            stateSprite = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "State");
        }
        if (activeSprite == null)
        {
            activeSprite = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Active");
        }
    }

    #endregion

    #region Public Methods

    /// <summary> Pass in the region's data as well as the previous region, in order to create a curve path for them to connect. Because the region depends on the mastery level
    /// of the player, it is also set up to refresh itself. </summary>
    public void SetData(ZoneDataManager.RegionData regionData, bool isBoss, Vector3 previousRegion)
    {
        RegionData = regionData;
        this.isBoss = isBoss;
        // AssignComponents only looks up fields that are still null, so calling it here as well as
        // in Awake makes sure the sprites are found before RefreshData runs.
        AssignComponents();

        // Basic positioning
        gameObject.name = regionData.Name;
        transform.position = new Vector3(regionData.NodePosition.x, regionData.NodePosition.y, 0f);
        // World X and Y come from the data, and then local Z is forced to 0; path segments use
        // local Z 0.1 instead.
        transform.SetLocalZ(0f);

        // The node starts at zero scale, and with the SetActive(false) below it is invisible when
        // SetData returns.
        transform.localScale = new Vector3(0f, 0f, 1f);

        // Build path from previous region button
        var bezierCurve = new BezierCurve(previousRegion, transform.position);
        var distance = transform.position - previousRegion;
        // There is one segment per 15 units, with a minimum of 4, and only the interior points t =
        // i/segments get an object, giving segments - 1 objects. A distance of 90 gives 6 segments
        // and 5 objects at t = 1/6 to 5/6; a distance of 30 gives 2, raised to 4, so 3 objects.
        int segments = (int)(distance.magnitude / PathIncrement);
        if (segments < 4)
        {
            segments = 4;
        }
        
        for (int i = 1; i < segments; i++)
        {
            var template = Resources.Load("Map/Path") as GameObject;
            var newSegment = (GameObject)Instantiate(template);
            // Segments share the node's parent so that they live in the same map space as the
            // nodes.
            newSegment.transform.parent = transform.parent;
            newSegment.transform.position = bezierCurve.GetPoint((float)i / (float)segments);
            newSegment.transform.SetLocalZ(0.1f);
            newSegment.transform.localScale = new Vector3(0f, 0f, 1f);
            Paths.Add(newSegment);
        }

        RefreshData();

        gameObject.SetActive(false);
        for (int i = 0; i < Paths.Count; i++)
        {
            Paths[i].gameObject.SetActive(false);
        }
    }

    /// <summary> Refresh the visual state of the region, while checking for specific mastery events in each region node. </summary>
    public void RefreshData()
    {
        var cachedMastery = BanditsSingleton<PlayerManager>.Instance.FindZoneCachedMastery(RegionData.Zone.ID);
        // The debug profile's UnlockCampaign flag makes every node count as unlocked.
        bool isUnlocked = BanditsSingleton<PlayerManager>.Instance.IsRegionUnlocked(RegionData, cachedMastery) || BanditsSingleton<DebugProfile>.Instance.UnlockCampaign;
        bool isComplete = BanditsSingleton<PlayerManager>.Instance.IsRegionComplete(RegionData, cachedMastery);

        string nodeType = isBoss ? "Boss" : string.Empty;

        // The base sprite name combines node type and mastery index plus one, so a boss whose
        // cached mastery casts to 1 gets "nodeBossMastery2".
        baseSprite.SetSprite("node" + nodeType + "Mastery" + ((int)cachedMastery + 1));

        // Unlocked nodes are clickable and fully opaque. Complete ones show the complete state
        // without the active highlight; the others show the highlight at scale 1 for bosses and
        // 0.65 otherwise. Locked nodes lose their collider and are drawn, together with their
        // paths, at half alpha.
        if (isUnlocked)
        {
            GeneralUtils.ToggleCollider(gameObject, true);
            if (isComplete)
            {
                activeSprite.gameObject.SetActive(false);
                stateSprite.SetSprite("node" + nodeType + "Complete");
            }
            else
            {
                activeSprite.gameObject.SetActive(true);
                stateSprite.SetSprite("node" + nodeType + "Active");

                if (isBoss)
                {
                    activeSprite.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    activeSprite.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
                }
            }

            GeneralUtils.SetAlpha(gameObject, 1f, true);
            for (int i = 0; i < Paths.Count; i++)
            {
                GeneralUtils.SetAlpha(Paths[i], 1f, true);
            }
        }
        else
        {
            GeneralUtils.ToggleCollider(gameObject, false);
            GeneralUtils.SetAlpha(gameObject, 0.5f, true);
            for (int i = 0; i < Paths.Count; i++)
            {
                GeneralUtils.SetAlpha(Paths[i], 0.5f, true);
            }

            activeSprite.gameObject.SetActive(false);
            stateSprite.SetSprite("node" + nodeType + "Locked");
        }
    }

    #endregion

    #region Handlers

    private void HandleRegionClick()
    {
        // CurrentMastery is set before the popup opens because RegionPopup.RefreshData, which runs
        // from SetData, looks up the region profile with it.
        BanditsSingleton<GameManager>.Instance.CurrentMastery = BanditsSingleton<PlayerManager>.Instance.FindZoneCachedMastery(RegionData.Zone.ID);
        BanditsSingleton<CampaignRegionPopup>.Instance.OpenPopup();
        BanditsSingleton<CampaignRegionPopup>.Instance.SetData(RegionData);
    }

    #endregion
}
