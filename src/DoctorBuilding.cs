using UnityEngine;
using HoloToolkit.UI;
using TMPro;
using Holoville.HOTween;
using HoloToolkit.Unity;
using BanditsLibrary;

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
