// Stand-in for the Spine runtime (Spine, and spine-unity's SkeletonAnimation): animations play by name on
// the simulated clock and raise Complete at the end of each loop and their timeline events on the way.
// The skeletons are art: one blank placeholder skeleton serves every character. It reads each
// animation's length and events from Resources/Spine/Skeleton.txt (a line each:
// "name length event@time ..."); an animation it doesn't list lasts one second and has no events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
    }

    public class Event
    {
        public Event(EventData data, float time)
        {
            Data = data;
            Time = time;
        }

        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public int Int { get { return Data.Int; } }
        public float Float { get { return Data.Float; } }
        public string String { get { return Data.String; } }
        public override string ToString() { return Data.Name; }
    }

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }
        public List<Event> Events { get; } = new List<Event>();
    }

    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class BoneData
    {
        public string Name;
    }

    public class Bone
    {
        public BoneData Data { get; } = new BoneData();
        public float X { get; set; }
        public float Y { get; set; }
        public float WorldX { get { return X; } }
        public float WorldY { get { return Y; } }
    }

    public class Slot
    {
        public Slot(string name)
        {
            Bone = new Bone();
            Bone.Data.Name = name;
        }

        public Bone Bone { get; private set; }
        public float A { get; set; } = 1f;
        public string Attachment { get; set; }
    }

    /// <summary>The blank placeholder skeleton's data: animations with lengths and events, skins by name.</summary>
    public class SkeletonData
    {
        private static Dictionary<string, Animation> spec;

        public List<Animation> Animations { get; } = new List<Animation>();
        public List<Skin> Skins { get; } = new List<Skin>();
        public string Name { get; set; }

        public Animation FindAnimation(string name)
        {
            Animation found = Animations.Find(a => a.Name == name);
            if (found == null && name != null)
            {
                found = Spec().TryGetValue(name, out Animation listed) ? listed : new Animation(name, 1f);
                Animations.Add(found);
            }
            return found;
        }

        public Skin FindSkin(string name)
        {
            Skin found = Skins.Find(s => s.Name == name);
            if (found == null && name != null)
            {
                found = new Skin(name);
                Skins.Add(found);
            }
            return found;
        }

        private static Dictionary<string, Animation> Spec()
        {
            if (spec != null)
            {
                return spec;
            }
            spec = new Dictionary<string, Animation>();
            string file = Path.Combine(Host.ResourcesFolder, "Spine", "Skeleton.txt");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2 || parts[0].StartsWith("#"))
                    {
                        continue;
                    }
                    Animation a = new Animation(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
                    foreach (string ev in parts.Skip(2))
                    {
                        string[] at = ev.Split('@');
                        a.Events.Add(new Event(new EventData(at[0]), float.Parse(at[1], CultureInfo.InvariantCulture)));
                    }
                    spec[a.Name] = a;
                }
            }
            return spec;
        }
    }

    public class Skeleton
    {
        private readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; private set; }
        public SkeletonData data { get { return Data; } }
        public Skin Skin { get; private set; }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public bool FlipX { get; set; }

        public void SetSkin(string skinName) { Skin = Data.FindSkin(skinName); }
        public void SetAttachment(string slotName, string attachmentName) { FindSlot(slotName).Attachment = attachmentName; }
        public void SetSkin(Skin skin) { Skin = skin; }
        public void SetToSetupPose() { }
        public void SetBonesToSetupPose() { }
        public void SetSlotsToSetupPose() { }
        public void Update(float delta) { }

        public Slot FindSlot(string name)
        {
            if (!slots.TryGetValue(name, out Slot slot))
            {
                slot = slots[name] = new Slot(name);
            }
            return slot;
        }

        public Bone FindBone(string name)
        {
            return FindSlot(name).Bone;
        }
    }

    public class TrackEntry
    {
        internal float time;
        internal int completed;

        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Time { get { return time; } set { time = value; } }
        public float TimeScale { get; set; } = 1f;
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);

        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            if (tracks[trackIndex] != null)
            {
                End?.Invoke(this, trackIndex);
            }
            TrackEntry entry = new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            Start?.Invoke(this, trackIndex);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return SetAnimation(trackIndex, animationName, loop);
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count && tracks[trackIndex] != null)
            {
                End?.Invoke(this, trackIndex);
                tracks[trackIndex] = null;
            }
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                ClearTrack(i);
            }
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null || entry.Animation == null)
                {
                    continue;
                }
                float duration = entry.Animation.Duration;
                if (!entry.Loop && entry.completed > 0)
                {
                    continue;
                }
                float last = entry.time;
                entry.time += delta * TimeScale * entry.TimeScale;
                float local = duration > 0 ? last % duration : 0f;
                float end = local + (entry.time - last);
                foreach (Event e in entry.Animation.Events.ToArray())
                {
                    if ((e.Time > local || (last == 0f && e.Time == 0f)) && e.Time <= Math.Min(end, duration))
                    {
                        Event?.Invoke(this, i, e);
                        if (tracks[i] != entry)
                        {
                            break;
                        }
                    }
                }
                if (tracks[i] != entry)
                {
                    continue;
                }
                int loops = duration <= 0 ? 1 : (int)(entry.time / duration);
                if (loops > entry.completed)
                {
                    entry.completed = loops;
                    Complete?.Invoke(this, i, loops);
                }
            }
        }
    }
}

public class SkeletonDataAsset : ScriptableObject
{
    public List<tk2dSpriteCollectionData> spriteCollections = new List<tk2dSpriteCollectionData>();

    private Spine.SkeletonData data;

    public Spine.SkeletonData GetSkeletonData(bool quiet)
    {
        return data ?? (data = new Spine.SkeletonData { Name = name });
    }

    public void Reset()
    {
        data = null;
    }
}

/// <summary>Plays the placeholder skeleton: AnimationName starts an animation on track 0.</summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName = "default";
    public bool loop;
    public float timeScale = 1f;
    [SerializeField]
    private string _animationName;

    public Spine.Skeleton skeleton { get; private set; }
    public Spine.AnimationState state { get; private set; }

    public string AnimationName
    {
        get
        {
            Spine.TrackEntry entry = state == null ? null : state.GetCurrent(0);
            return entry == null ? null : entry.Animation.Name;
        }
        set
        {
            if (state == null)
            {
                Reset();
            }
            _animationName = value;
            if (string.IsNullOrEmpty(value))
            {
                state.ClearTrack(0);
            }
            else
            {
                state.SetAnimation(0, value, loop);
            }
        }
    }

    public virtual void Awake()
    {
        Reset();
    }

    public virtual void Reset()
    {
        if (skeletonDataAsset == null)
        {
            skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        }
        Spine.SkeletonData data = skeletonDataAsset.GetSkeletonData(true);
        skeleton = new Spine.Skeleton(data);
        skeleton.SetSkin(initialSkinName);
        state = new Spine.AnimationState(data);
        if (!string.IsNullOrEmpty(_animationName))
        {
            state.SetAnimation(0, _animationName, loop);
        }
    }

    public virtual void Update()
    {
        Update(Time.deltaTime);
    }

    public virtual void Update(float deltaTime)
    {
        if (state != null)
        {
            state.Update(deltaTime * timeScale);
        }
    }

    public virtual void LateUpdate()
    {
    }
}

public class BoneFollower : MonoBehaviour
{
    public SkeletonAnimation skeletonRenderer;
    public string boneName;

    public void DoUpdate()
    {
    }
}
