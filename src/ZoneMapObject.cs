/*
 * A zone object that also occupies a map grid cell. Load applies the base fields first. Then, only
 * for a map-object profile, it copies priority and grid cell onto the required MapObject and
 * reparents under the container's map objects container. Other profile types make Load return
 * false. Save writes the same three values back.
 */
using UnityEngine;

[RequireComponent(typeof(MapObject))]
public class ZoneMapObject : ZoneObject
{
    [System.Serializable]
    public class ZoneMapObjectProfile : ZoneObjectProfile
    {
        public int GridX;
        public int GridY;
        public int Priority;
    }

    protected MapObject mapObject;

    void Awake()
    {
        // Load and Save both use this reference, so Awake must have run first.
        mapObject = GetComponent<MapObject>();
    }

    public override bool Load(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        // Runs before the type check, so name and file are applied even when Load returns false.
        bool baseResult = base.Load(zoneObjectProfile, zoneContainer);

        // Check for erroneous object
        if (zoneObjectProfile is ZoneMapObjectProfile)
        {
            ZoneMapObjectProfile objectProfile = zoneObjectProfile as ZoneMapObjectProfile;
            mapObject.Priority = objectProfile.Priority;

            mapObject.SetToGridPosition(objectProfile.GridX, objectProfile.GridY, false);

            // Move to map objects container
            transform.SetParent(zoneContainer.MapObjectsContainer.transform, true);

            return baseResult;
        }
        else
            return false;
    }

    public override void Save(ZoneObjectProfile zoneObjectProfile)
    {
        base.Save(zoneObjectProfile);

        ZoneMapObjectProfile objectProfile = zoneObjectProfile as ZoneMapObjectProfile;
        objectProfile.GridX = mapObject.GridX;
        objectProfile.GridY = mapObject.GridY;
        objectProfile.Priority = mapObject.Priority;
    }
}
