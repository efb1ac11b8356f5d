/*
 * Binds a faction building to the player's doctor infirmary profile and to the Doctor faction.
 */
using UnityEngine;
using TMPro;
using Holoville.HOTween;

public class DoctorBuilding : FactionBuilding
{
    public override BuildingProfile Profile
    {
        get { return PlayerManager.Instance.ProfileData.TownProfile.DoctorInfirmary; }
    }
    
    public override CharacterDataManager.Faction Faction
    {
        get { return CharacterDataManager.Faction.Doctor; }
    }
}
