/*
 * Storage building whose profile is the town profile's Fountain entry and whose held resource is
 * the stamina resource ID.
 */
using UnityEngine;

public class FountainBuilding : StorageBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Fountain;
        }
    }

    public override int ResourceID
    {
        get
        {
            return BanditsSingleton<ResourceDataManager>.Instance.StaminaID;
        }
    }

    #endregion
}
