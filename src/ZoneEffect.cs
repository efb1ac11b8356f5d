/*
 * Plays a Spine animation as a zone effect. Load records the animation name and loop, builds an
 * Animation child with a SkeletonAnimation from the matching data asset, and moves the effect
 * under the effects container. Save writes the recorded name and loop back to the profile.
 */
using System;
using Spine;
using UnityEngine;
using DisableLogging;

public class ZoneEffect : ZonePositionalObject
{
    [Serializable]
    public class ZoneEffectProfile : ZonePositionalObjectProfile
    {
        public string AnimationName;
        public bool Loop;
    }

    [SerializeField]
    private string animationName;
    [SerializeField]
    private bool loop;

    public SkeletonAnimation Animation { get; private set; }

    public override bool Load(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        bool success = base.Load(zoneObjectProfile, zoneContainer);

        if (zoneObjectProfile is ZoneEffectProfile)
        {
            ZoneEffectProfile profile = zoneObjectProfile as ZoneEffectProfile;
            animationName = profile.AnimationName;
            loop = profile.Loop;

            string file = profile.File;
            if (string.IsNullOrEmpty(file))
                file = profile.Name;

            // The data asset path repeats the key; for example, Smoke gives
            // Effects/Smoke/Animation/Smoke.
            UnityEngine.Object o = Resources.Load("Effects/" + file + "/Animation/" + file, typeof(SkeletonDataAsset));
            if (o == null)
            {
                Logger.LogError("WorldSerializer::Load(void): Could not find effect with matching name " + file + ".");
                // On a missing asset, no child is created and the object keeps its current parent.
                return false;
            }

            GameObject clone = new GameObject();
            clone.name = "Animation";
            clone.layer = gameObject.layer;
            // Passing false keeps the new child's local position at zero, so it sits at the
            // effect's origin, and the copied layer keeps it rendering with the effect.
            clone.transform.SetParent(transform, false);

            Animation = clone.AddComponent<SkeletonAnimation>();
            Animation.skeletonDataAsset = o as SkeletonDataAsset;
            // Reset builds the skeleton from the newly assigned data asset, so it must run before
            // the animation name and loop are set.
            Animation.Reset();

            Animation.AnimationName = animationName;
            Animation.loop = loop;

            transform.SetParent(zoneContainer.EffectsContainer.transform, true);

            return success;
        }

        return false;
    }

    public void Save(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        base.Save(zoneObjectProfile);

        ZoneEffectProfile profile = zoneObjectProfile as ZoneEffectProfile;
        // Saves the values stored at Load, not the live SkeletonAnimation settings.
        profile.AnimationName = animationName;
        profile.Loop = loop;
    }
}
