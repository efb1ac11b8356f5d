/*
 * Building backed by the town profile's Stables entry. CanClick always returns true, and
 * activating it runs the base activation and then opens the stables menu.
 */
using UnityEngine;

public class StablesBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Stables;
        }
    }

    #endregion

    #region Public Methods

    public override void HandleBuildingActivate ()
    {
        base.HandleBuildingActivate ();

        BanditsSingleton<TownUIManager>.Instance.OpenStablesMenu ();
    }

    public override bool CanClick ()
    {
        return true;
    }

    #endregion
}
