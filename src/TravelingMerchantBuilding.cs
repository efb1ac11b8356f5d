/*
 * Building backed by the town profile's TravelingMerchant entry. CanClick always returns true, and
 * activating it runs the base activation before opening the store menu.
 */
using UnityEngine;

public class TravelingMerchantBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant;
        }
    }

    #endregion

    #region Public Methods

    public override void HandleBuildingActivate ()
    {
        base.HandleBuildingActivate ();

        BanditsSingleton<TownUIManager>.Instance.OpenStoreMenu ();
    }

    public override bool CanClick ()
    {
        return true;
    }

    #endregion
}
