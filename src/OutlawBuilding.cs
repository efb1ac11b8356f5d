/*
 * Makes this faction building the outlaw faction, reading its rank and state from the
 * OutlawHideout entry of the player's town profile.
 */
using UnityEngine;

public class OutlawBuilding : FactionBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.OutlawHideout;
        }
    }

    public override CharacterDataManager.Faction Faction
    {
        get
        {
            return CharacterDataManager.Faction.Outlaw;
        }
    }

    #endregion
}
