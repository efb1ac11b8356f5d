/*
 * Makes this faction building the explorer faction, reading its rank and state from the
 * ExplorerMuseum entry of the player's town profile.
 */
using UnityEngine;

public class ExplorerBuilding : FactionBuilding
{
    #region Properties

    public override BuildingProfile Profile
    {
        get
        {
            return BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.ExplorerMuseum;
        }
    }

    public override CharacterDataManager.Faction Faction
    {
        get
        {
            return CharacterDataManager.Faction.Explorer;
        }
    }

    #endregion

}
