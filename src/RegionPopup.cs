/*
 * Shared base for region popups, where T is the deriving popup type itself. It shows the region
 * name and labels its two buttons by whether the player's saved run belongs to this region. On
 * Enter it either asks to reset another run, reports an empty team, warns once about a short team,
 * or starts the campaign. SetData stores the region and calls RefreshData, which relies on
 * GameManager.CurrentMastery having been set by the caller. OpenPopup and ClosePopup add and
 * remove a refresh on the heroes menu's OnClose event, so the two calls belong together.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

/// <summary> The generic popup for a specific region in the campaign map that allows the player to choose their team and enter that region. </summary>
public abstract class RegionPopup<T> : PopupSingleton<T> where T : RegionPopup<T>
{
    #region Protected Properties

    protected TextMeshPro regionName                    { get; set; }
    protected TextMeshPro teamStateLabel                { get; set; }
    protected TextMeshPro enterStateLabel               { get; set; }
    #endregion

    #region Private Properties

    private TeamHUD teamHUD                             { get; set; }
    private tk2dSprite incompleteTeamAlert              { get; set; }

    /// <summary>
    /// Set by SetData and read by every check below, so SetData must run before RefreshData or any
    /// click handler.
    /// </summary>
    protected ZoneDataManager.RegionData regionData     { get; set; }

    /// <summary>
    /// Computed in RefreshData; when it is true, OnEnterClick shows the incomplete-team warning
    /// instead of starting the campaign.
    /// </summary>
    private bool canFillTeam                            { get; set; }

    /// <summary>
    /// True when a run is in progress and either the active event chapter is a zone chapter for the
    /// zone of the saved region, or the saved region ID and mastery match this region and its
    /// zone's cached mastery.
    /// </summary>
    private bool IsCurrentRegionInProgress
    {
        get
        {
            if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
            {
                // Check if the current chapter of an event takes priority
                var currentMapData = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;
                var playerRegion = BanditsSingleton<ZoneDataManager>.Instance.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID);
                if (currentMapData != null && currentMapData.Type == EventDataManager.ChapterType.Zone && currentMapData.ZoneData == playerRegion.Zone)
                {
                    return true;
                }

                return BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID == regionData.ID &&
                       BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionMastery == BanditsSingleton<PlayerManager>.Instance.FindZoneCachedMastery(regionData.Zone.ID);
            }
            return false;
        }
    }

    /// <summary>
    /// While a run is in progress this is the opposite of IsCurrentRegionInProgress: false for the
    /// matching event chapter, otherwise true unless both region ID and mastery match. When nothing
    /// is in progress, both properties are false.
    /// </summary>
    private bool IsAnotherRegionInProgress
    {
        get
        {
            if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
            {
                // Check if the current chapter of an event takes priority
                var currentMapData = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;
                var playerRegion = BanditsSingleton<ZoneDataManager>.Instance.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID);
                if (currentMapData != null && currentMapData.Type == EventDataManager.ChapterType.Zone && currentMapData.ZoneData == playerRegion.Zone)
                {
                    return false;
                }

                return BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID != regionData.ID ||
                       BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionMastery != BanditsSingleton<PlayerManager>.Instance.FindZoneCachedMastery(regionData.Zone.ID);
            }
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Each lookup runs only while its field is null; overrides can add lookups of their own.
    /// </summary>
    protected virtual void AssignComponents()
    {
        if (regionName == null)
        {
            regionName = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Header/Title");
        }
        if (teamStateLabel == null)
        {
            teamStateLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Background/Content/ChangeButton/Up/Text");
        }
        if (enterStateLabel == null)
        {
            enterStateLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Background/Content/EnterButton/Up/Text");
        }
        if (teamHUD == null)
        {
            teamHUD = GeneralUtils.FindComponentInChild<TeamHUD>(gameObject, "Background/Content/TeamHUD");
        }
        if (incompleteTeamAlert == null)
        {
            incompleteTeamAlert = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Background/Content/ChangeButton/Up/Warning");
        }
    }

    public override void OpenPopup()
    {
        base.OpenPopup();
        // Refreshes the team state every time the heroes menu closes, for as long as this popup
        // stays open.
        BanditsSingleton<ZoneMapManager>.Instance.HeroesMenu.OnClose += HandleTeamMenuClose;
    }

    public override void ClosePopup()
    {
        base.ClosePopup();
        BanditsSingleton<ZoneMapManager>.Instance.HeroesMenu.OnClose -= HandleTeamMenuClose;
    }

    public virtual void SetData(ZoneDataManager.RegionData regionData)
    {
        this.regionData = regionData;
        AssignComponents();

        regionName.text = regionData.LocalizedName;

        RefreshData();
    }

    protected virtual void RefreshData()
    {
        // A run in progress in this region turns the buttons into Leave Region and Continue;
        // otherwise they read Change Team and Enter.
        if (IsCurrentRegionInProgress)
        {
            teamStateLabel.text = ScriptLocalization.Map.LeaveRegion;
            enterStateLabel.text = ScriptLocalization.Other.Continue;
        }
        else
        {
            teamStateLabel.text = ScriptLocalization.Map.ChangeTeam;
            enterStateLabel.text = ScriptLocalization.Other.Enter;
        }

        teamHUD.Refresh();

        var heroList = new System.Collections.Generic.List<HeroProfile>();

        foreach (var hero in BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers)
        {
            if (!BanditsUtils.ValidHeroProfile(hero)) { continue; }
            heroList.Add(hero);
        }

        var regionProfile = BanditsSingleton<PlayerManager>.Instance.FindRegionProfile(regionData.Zone.ID, regionData.ID, BanditsSingleton<GameManager>.Instance.CurrentMastery);

        // The short-team alert appears with fewer than 3 valid attackers, a non-empty roster, and
        // no warning yet recorded for this region and mastery. For example, 2 heroes with spare
        // roster members give true until the warning has been shown once.
        canFillTeam = heroList.Count < 3 && BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count > 0 && !regionProfile.RegionIncompleteTeamWarning;
        
        incompleteTeamAlert.gameObject.SetActive(canFillTeam);
    }

    #region Handlers

    private void HandleTeamMenuClose()
    {
        RefreshData();
    }

    private void CloseHeroesMenu()
    {
        BanditsSingleton<ZoneMapManager>.Instance.HeroesMenu.CloseMenu();
    }

    protected void OnChangeTeamClick()
    {
        // Leaving a run in this region goes through the reset confirmation, and HandleTeamReset
        // receives the answer.
        if (IsCurrentRegionInProgress)
        {
            BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleTeamReset;
            BanditsSingleton<ResetProgressPopup>.Instance.SetData(false);
            BanditsSingleton<ResetProgressPopup>.Instance.OpenPopup();
        }
        else
        {
            BanditsSingleton<ZoneMapManager>.Instance.HeroesMenu.OpenHeroMenu();
        }
    }

    protected virtual void HandleTeamReset(bool didReset)
    {
        // The handler unsubscribes first so each confirmation is handled only once; a confirmed
        // reset closes this popup.
        BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleTeamReset;
        if (didReset)
        {
            ClosePopup();
        }
    }

    protected void OnEnterClick()
    {
        // A different saved run must be reset before entering, and after a confirmed reset
        // HandleEnterReset runs this method again.
        if (IsAnotherRegionInProgress)
        {
            BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleEnterReset;
            BanditsSingleton<ResetProgressPopup>.Instance.SetData(regionData.Region);
            BanditsSingleton<ResetProgressPopup>.Instance.OpenPopup();
        }
        else
        {
            // Cancel if the team doesn't have any heroes
            bool hasHero = false;
            for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers.Count; i++)
            {
                var currentHero = BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers[i];
                if (BanditsUtils.ValidHeroProfile(currentHero))
                {
                    hasHero = true;
                    break;
                }
            }
            if (hasHero)
            {
                // Check if the player wants to add more to their team
                if (canFillTeam)
                {
                    BanditsSingleton<TeamIncompletePopup>.Instance.OpenWoodPopup();
                    var regionProfile = BanditsSingleton<PlayerManager>.Instance.FindRegionProfile(regionData.Zone.ID, regionData.ID, BanditsSingleton<GameManager>.Instance.CurrentMastery);
                    regionProfile.RegionIncompleteTeamWarning = true;

					BanditsSingleton<PlayerManager>.Instance.Save();

                    RefreshData();
                }
                else
                {
					BanditsSingleton<PvPManager>.Instance.PushTeam();
                    BanditsSingleton<GameManager>.Instance.StartCampaign(regionData.Zone.Zone, regionData.Region);
                }
            }
            else
            {
                BanditsSingleton<TeamErrorPopup>.Instance.OpenWoodPopup();
            }
        }
    }

    private void HandleEnterReset(bool didReset)
    {
        // The handler is removed before OnEnterClick runs again, which can subscribe anew if
        // another run still applies.
        BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleEnterReset;
        if (didReset)
        {
            OnEnterClick();
        }
    }

    #endregion
}
