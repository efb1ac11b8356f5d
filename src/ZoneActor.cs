/*
 * Places an actor in the zone from a profile that names a character and a mount, each with a skin,
 * plus a facing direction. Load stores the profile, moves the object under the actors container,
 * derives Type and spawns the actor through Reload. Save copies the stored profile back out.
 */
using UnityEngine;
using DisableLogging;
using System;

public class ZoneActor : ZoneMapObject
{
    [Serializable]
    public class ZoneActorProfile : ZoneMapObjectProfile
    {
        public string Character;
        public string CharacterSkin;

        public string Mount;
        public string MountSkin;

        public Actor.Direction Direction;
    }

    public ZoneActorProfile Profile;

    /// <summary>
    /// Set by Load from which name and skin pairs are filled in, and left unchanged when neither
    /// pair is complete.
    /// </summary>
    public Actor.Type Type;
    public GameObject ActorObject;

    [SerializeField]
    protected Actor actor;

    public override bool Load(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        bool success = base.Load(zoneObjectProfile, zoneContainer);

        if (zoneObjectProfile is ZoneActorProfile)
        {
            ZoneActorProfile profile = zoneObjectProfile as ZoneActorProfile;
            Profile = profile;

            // Passing true keeps the current world position while changing the parent.
            transform.SetParent(zoneContainer.ActorsContainer.transform, true);

            // A pair counts only when both name and skin are non-empty; for example, a character
            // with no skin plus a full mount gives Type Mount.
            bool hasCharacterData = !string.IsNullOrEmpty(Profile.Character) && !string.IsNullOrEmpty(Profile.CharacterSkin);
            bool hasMountData = !string.IsNullOrEmpty(Profile.Mount) && !string.IsNullOrEmpty(Profile.MountSkin);

            if (hasCharacterData && hasMountData)
            {
                Type = Actor.Type.Both;
            }
            else if (hasCharacterData)
            {
                Type = Actor.Type.Character;
            }
            else if (hasMountData)
            {
                Type = Actor.Type.Mount;
            }

            Reload();
            RefreshDirection();

            return success;
        }

        // A profile of another type has still gone through the base Load, but the method reports
        // failure.
        return false;
    }

    public override void Save(ZoneObjectProfile zoneObjectProfile)
    {
        base.Save(zoneObjectProfile);

        // Expects a ZoneActorProfile; the values come from the stored Profile, not from the scene
        // object.
        ZoneActorProfile profile = zoneObjectProfile as ZoneActorProfile;
        profile.Character = Profile.Character;
        profile.CharacterSkin = Profile.CharacterSkin;
        profile.Mount = Profile.Mount;
        profile.MountSkin = Profile.MountSkin;
        profile.Direction = Profile.Direction;
    }

    public void Unload()
    {
        // Clears every child of ActorObject, where Reload spawns the actor. In the editor,
        // including play mode there, DestroyImmediate is used.
        foreach(Transform child in ActorObject.transform)
        {
            if (Application.isEditor)
            {
                DestroyImmediate(child.gameObject);
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void Reload()
    {
        Unload();

        bool hasCharacterData = !string.IsNullOrEmpty(Profile.Character) && !string.IsNullOrEmpty(Profile.CharacterSkin);
        bool hasMountData = !string.IsNullOrEmpty(Profile.Mount) && !string.IsNullOrEmpty(Profile.MountSkin);
        bool hasActorData = hasCharacterData || hasMountData;

        // With neither pair complete, nothing is spawned after the old children are destroyed.
        if (hasActorData)
        {
            actor = ActorSpawner.Instance.SpawnActor(Profile.Character, Profile.CharacterSkin, Profile.Mount, Profile.MountSkin, "idle", "idle", ActorObject, mapObject);
            RefreshDirection();
        }
    }

    public void RefreshDirection()
    {
        // Does nothing until Reload has spawned an actor.
        if (actor == null)
            return;
        
        actor.FaceDirection(Profile.Direction);
    }
}
