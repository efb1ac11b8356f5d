/*
 * Crafting building whose profile is the town profile's Windmill entry; its OpenedDelta is a fixed
 * offset of 76 units on the y axis.
 */
using UnityEngine;

public class WindmillBuilding : CraftingBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Windmill;
        }
    }

    #endregion

    #region Protected Properties

    protected override Vector3 OpenedDelta
    {
        get
        {
            return new Vector3 (0.0f, 76.0f, 0.0f);
        }
    }

    #endregion
}
