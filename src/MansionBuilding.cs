/*
 * Resource generator building whose profile is the town profile's Mansion entry; like the house,
 * its resource is the copper resource ID.
 */
using UnityEngine;

public class MansionBuilding : ResourceGeneratorBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Mansion;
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
