/*
 * Storage building for the essence resource, backed by the town profile's Laboratory entry.
 * Activating it runs the base activation and then opens the boost menu. Loading from the profile
 * and finishing an upgrade both refresh the town UI's LabButton, so the button follows the current
 * rank.
 */
using UnityEngine;

public class LaboratoryBuilding : StorageBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Laboratory;
        }
    }

    public override int ResourceID
    {
        get
        {
            return BanditsSingleton<ResourceDataManager>.Instance.EssenceID;
        }
    }

    #endregion

    #region Public Methods

    public override void HandleBuildingActivate ()
    {
        base.HandleBuildingActivate ();

        BanditsSingleton<TownUIManager>.Instance.OpenBoostMenu ();
    }

    #endregion

    #region Protected Methods

    protected override void LoadFromProfile ()
    {
        base.LoadFromProfile ();

        RefreshPvPButton ();
    }

    protected override void HandleUpgradeComplete ()
    {
        base.HandleUpgradeComplete ();

        RefreshPvPButton ();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Rank 0 hides the button, so it stays hidden until the laboratory is built; any rank of 1 or
    /// more shows it.
    /// </summary>
    private void RefreshPvPButton ()
    {
        if (Profile.BuildingRank > 0)
        {
            BanditsSingleton<TownUIManager>.Instance.LabButton.SetActive (true);
        }
        else
        {
            BanditsSingleton<TownUIManager>.Instance.LabButton.SetActive (false);
        }
    }

    #endregion
}
