using UnityEngine;
using HoloToolkit.UI;
using TMPro;
using Holoville.HOTween;
using HoloToolkit.Unity;
using BanditsLibrary;

public class CottageBuilding : ResourceGeneratorBuilding
{
    public override BuildingProfile Profile
    {
        get { return PlayerManager.Instance.ProfileData.TownProfile.Cottage; }
    }

    public override int ResourceID
    {
        get { return ResourceDataManager.Instance.CopperID; }
    }
}
