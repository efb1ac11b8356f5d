/*
 * Makes this faction building the warden faction, reading its rank and state from the WardenOffice
 * entry of the town profile.
 */
using UnityEngine;

public class WardenBuilding : FactionBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.WardenOffice;
        }
    }

    public override CharacterDataManager.Faction Faction
    {
        get
        {
            return CharacterDataManager.Faction.Warden;
        }
    }

    #endregion
}
