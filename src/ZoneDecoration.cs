/*
 * Places a decoration on the foreground or midground layer and keeps its local Z at a stored
 * value. Load reads the layer and Z from the profile, and Save works the layer back out from the
 * current parent.
 */
using System;
using UnityEngine;
using DisableLogging;

public class ZoneDecoration : ZonePositionalObject
{
    public enum DecorationLayer
    {
        Foreground,
        Midground
    }

    [Serializable]
    public class ZoneDecorationProfile : ZonePositionalObjectProfile
    {
        public DecorationLayer Layer;
        public float OverrideZ;
    }

    public float OverrideZ;

    /// <summary>
    /// Outside play mode in the editor, every frame resets local Z to OverrideZ, so a Z changed by
    /// hand in the scene is reverted; change OverrideZ instead.
    /// </summary>
    private void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            transform.SetLocalZ(OverrideZ);
        }
    }

    public override bool Load(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        bool success = base.Load(zoneObjectProfile, zoneContainer);

        if (zoneObjectProfile is ZoneDecorationProfile)
        {
            ZoneDecorationProfile profile = zoneObjectProfile as ZoneDecorationProfile;

            // Each layer maps to one container, and passing true keeps the world position while
            // reparenting.
            switch (profile.Layer)
            {
                case DecorationLayer.Foreground:
                    transform.SetParent(zoneContainer.DecorationsForegroundContainer.transform, true);
                    break;
                case DecorationLayer.Midground:
                    transform.SetParent(zoneContainer.DecorationsMidgroundContainer.transform, true);
                    break;
            }

            OverrideZ = profile.OverrideZ;

            return success;
        }

        return false;
    }

    public void Save(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        base.Save(zoneObjectProfile);

        ZoneDecorationProfile profile = zoneObjectProfile as ZoneDecorationProfile;

        // The layer is read from the actual parent, so moving the object between containers in the
        // scene changes what is saved. Under any other parent, the profile keeps its old Layer and
        // an error is logged, but OverrideZ is still written.
        if (transform.parent == zoneContainer.DecorationsMidgroundContainer.transform)
        {
            profile.Layer = DecorationLayer.Midground;
        }
        else if (transform.parent == zoneContainer.DecorationsForegroundContainer.transform)
        {
            profile.Layer = DecorationLayer.Foreground;
        }
        else
        {
            Logger.LogError("ZoneDecoration::Save(ZoneObjectProfile, ZoneContainer): Saving ZoneDecoration at an invalid parent with name " + gameObject.name + ".");
        }

        profile.OverrideZ = OverrideZ;
    }
}
