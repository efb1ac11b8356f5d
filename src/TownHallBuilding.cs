/*
 * Town hall building backed by the town profile's TownHall entry. Once an upgrade finishes and the
 * base handler has run, it calls Refresh on every building that BuildingManager currently lists.
 */
using UnityEngine;

public class TownHallBuilding : Building
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownHall;
        }
    }

    #endregion

    #region Protected Methods

    protected override void HandleUpgradeComplete ()
    {
        base.HandleUpgradeComplete ();

        // Update all buildings
        foreach (Building building in BanditsSingleton<BuildingManager>.Instance.CurrentBuildings)
        {
            building.Refresh ();
        }
    }

    #endregion
}
