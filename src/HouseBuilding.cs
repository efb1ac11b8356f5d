/*
 * Resource generator building whose profile is the town profile's House entry and whose resource
 * is the copper resource ID.
 */
using UnityEngine;

public class HouseBuilding : ResourceGeneratorBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.House;
        }
    }

    public override int ResourceID
    {
        get
        {
            return BanditsSingleton<ResourceDataManager>.Instance.CopperID;
        }
    }

    #endregion
}
