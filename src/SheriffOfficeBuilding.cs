/*
 * Building backed by the town profile's SheriffsOffice entry. Activating it runs the base
 * activation and then opens the PvP menu. Loading from the profile and finishing an upgrade both
 * refresh the town UI's PvPButton, so the button tracks the office's rank.
 */
using UnityEngine;

public class SheriffOfficeBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.SheriffsOffice;
        }
    }

    #endregion

    #region Public Methods

    public override void HandleBuildingActivate ()
    {
        base.HandleBuildingActivate ();

        BanditsSingleton<TownUIManager>.Instance.OpenPvPMenu ();
    }

    #endregion

    #region Protected Methods

    protected override void HandleUpgradeComplete ()
    {
        base.HandleUpgradeComplete ();

        RefreshPvPButton ();
    }

    protected override void LoadFromProfile ()
    {
        base.LoadFromProfile ();

        RefreshPvPButton ();
    }

    /// <summary>
    /// Returns true at every rank, including 0, so the office responds to clicks before it is
    /// built.
    /// </summary>
    public override bool CanClick ()
    {
        return true;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Rank 0 hides the PvP button; any positive rank shows it.
    /// </summary>
    private void RefreshPvPButton ()
    {
        if (Profile.BuildingRank > 0)
        {
            BanditsSingleton<TownUIManager>.Instance.PvPButton.SetActive (true);
        }
        else
        {
            BanditsSingleton<TownUIManager>.Instance.PvPButton.SetActive (false);
        }
    }

    #endregion

}
