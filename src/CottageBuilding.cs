/*
 * Makes a resource generator read the cottage entry of the town profile and produce copper.
 */
using UnityEngine;
using TMPro;
using Holoville.HOTween;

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
