/*
 * Building backed by the town profile's TrainStation entry; its only change from the base is that
 * CanClick always returns true.
 */
using UnityEngine;

public class TrainStationBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TrainStation;
        }
    }

    #endregion

    #region Public Methods

    public override bool CanClick ()
    {
        return true;
    }

    #endregion
}
