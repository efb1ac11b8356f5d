/*
 * Shows a resume button only while the player has a run in progress, and on click restarts that
 * saved region at its saved mastery. It hides again after a confirmed reset through the reset
 * popup's OnProgressReset event. It subscribes to that event in Start and unsubscribes in
 * OnDestroy only if that singleton is still initialized.
 */
using UnityEngine;

/// <summary> The button that is used to resume the current region, if the player selected one. </summary>
public class ResumeRegion : BanditsBehaviour
{
    #region Unity

    private void Start()
    {
        BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleProgressReset;
        Refresh();
    }

    private void OnDestroy()
    {
        if (BanditsSingleton<ResetProgressPopup>.Initialized)
        {
            BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleProgressReset;
        }
    }

    #endregion

    #region Public Methods

    public void Refresh()
    {
        gameObject.SetActive(BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress());
    }

    #endregion

    #region Handlers

    /// <summary> Handles the resume button to continue the campaign. </summary>
    private void HandleClick()
    {
        if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
        {
            var currentRegion = BanditsSingleton<ZoneDataManager>.Instance.FindRegion(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID);
			BanditsSingleton<PvPManager>.Instance.PushTeam();
            // The saved mastery replaces GameManager's current one, so StartCampaign runs with the
            // mastery stored in the progress rather than the one last selected on the map.
            BanditsSingleton<GameManager>.Instance.CurrentMastery = BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionMastery;
            BanditsSingleton<GameManager>.Instance.StartCampaign(currentRegion.Zone.Zone, currentRegion.Region);
        }
    }

    private void HandleProgressReset(bool didReset)
    {
        if (didReset)
        {
            Refresh();
        }
    }

    #endregion
}
