/*
 * Building backed by the town profile's Saloon entry. It opens the saloon menu after the base
 * activation runs, and CanClick always returns true.
 */
using UnityEngine;

public class SaloonBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Saloon;
        }
    }

    #endregion

    #region Public Methods

    public override void HandleBuildingActivate ()
    {
        base.HandleBuildingActivate ();

        BanditsSingleton<TownUIManager>.Instance.OpenSaloonMenu ();
    }

    public override bool CanClick ()
    {
        return true;
    }

    #endregion
}
