// Stand-in for HOTween (Holoville): tweens really move fields and properties over the simulated clock,
// honour delay, ease, loops and relative values, and call OnStart, OnUpdate and OnComplete. A tween whose
// target was destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate
    {
        public delegate void TweenCallback();

        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);

        public delegate float EaseFunc(float elapsed, float startValue, float changeValue, float duration, float overshootOrAmplitude, float period);
    }

    public abstract class ABSTweenComponent
    {
        internal TweenDelegate.TweenCallback onStart, onUpdate, onComplete, onStepComplete;
        internal TweenDelegate.TweenCallbackWParms onStartW, onUpdateW, onCompleteW, onStepCompleteW;
        internal object[] startParms, updateParms, completeParms, stepParms;
        internal float delay;
        internal int loopCount = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal bool paused;
        internal bool started;
        internal bool complete;
        internal bool killed;
        internal int completedLoops;
        internal float elapsedTime;
        internal float delayElapsed;

        public bool isComplete { get { return complete; } }
        public bool isPaused { get { return paused; } }
        public bool destroyed { get { return killed; } }
        public float elapsed { get { return elapsedTime; } }
        public abstract float duration { get; }
        public float fullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        public float position { get { return elapsedTime; } }
        public int completedLoopsCount { get { return completedLoops; } }
        public int loops { get { return loopCount; } set { loopCount = value; } }

        public void Play() { paused = false; }
        public void Pause() { paused = true; }

        public void Kill()
        {
            killed = true;
        }

        public void Complete()
        {
            if (killed || complete)
            {
                return;
            }
            if (loops < 0)
            {
                Kill();
                return;
            }
            completedLoops = loops;
            Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : duration);
            Finish();
        }

        public void Rewind()
        {
            elapsedTime = 0f;
            completedLoops = 0;
            complete = false;
            paused = true;
            Apply(0f);
        }

        public void Restart()
        {
            elapsedTime = 0f;
            delayElapsed = 0f;
            completedLoops = 0;
            complete = false;
            paused = false;
            Apply(0f);
        }

        public void GoTo(float time)
        {
            elapsedTime = Mathf.Clamp(time, 0f, duration);
            Apply(elapsedTime);
        }

        public bool IsTweening(object target) { return !complete && !killed && Targets().Contains(target); }

        internal abstract IEnumerable<object> Targets();
        internal abstract void Apply(float time);
        internal abstract void Begin();

        internal static void Call(TweenDelegate.TweenCallback plain, TweenDelegate.TweenCallbackWParms withParms, object[] parms, ABSTweenComponent tween)
        {
            plain?.Invoke();
            withParms?.Invoke(new TweenEvent(tween, parms));
        }

        /// <summary>Advances by dt; returns false once the tween is done with.</summary>
        internal bool Step(float dt)
        {
            if (killed || Targets().Any(x => x is UnityEngine.Object o && !o))
            {
                return false;
            }
            if (paused || complete)
            {
                return !complete || !autoKill;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return true;
                }
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Begin();
                Call(onStart, onStartW, startParms, this);
            }
            elapsedTime += dt;
            float d = duration;
            while (d > 0f && elapsedTime >= d && !complete)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    elapsedTime = d;
                    break;
                }
                elapsedTime -= d;
                Call(onStepComplete, onStepCompleteW, stepParms, this);
            }
            bool backwards = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            float t = d <= 0f ? d : Mathf.Min(elapsedTime, d);
            if (loops >= 0 && completedLoops >= loops)
            {
                t = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : d;
                backwards = false;
            }
            Apply(backwards ? d - t : t);
            Call(onUpdate, onUpdateW, updateParms, this);
            if ((loops >= 0 && completedLoops >= loops) || d <= 0f)
            {
                Finish();
                return !autoKill;
            }
            return true;
        }

        private void Finish()
        {
            complete = true;
            Call(onComplete, onCompleteW, completeParms, this);
        }
    }
}

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic,
        EaseInOutCubic, EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseInExpo,
        EaseOutExpo, EaseInOutExpo, EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic,
        EaseInBack, EaseOutBack, EaseInOutBack, EaseInBounce, EaseOutBounce, EaseInOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

    public class TweenEvent
    {
        public TweenEvent(ABSTweenComponent tween, object[] parms)
        {
            this.tween = tween;
            this.parms = parms ?? new object[0];
        }

        public ABSTweenComponent tween { get; private set; }
        public object[] parms { get; private set; }
    }

    public abstract class ABSTweenParms<T> where T : ABSTweenParms<T>
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal TweenDelegate.TweenCallback onStart, onUpdate, onComplete, onStepComplete;
        internal TweenDelegate.TweenCallbackWParms onStartW, onUpdateW, onCompleteW, onStepCompleteW;
        internal object[] startParms, updateParms, completeParms, stepParms;

        public T Delay(float delay) { this.delay = delay; return (T)this; }
        public T Loops(int loops) { this.loops = loops; return (T)this; }
        public T Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return (T)this; }
        public T AutoKill(bool autoKillOnComplete) { autoKill = autoKillOnComplete; return (T)this; }
        public T UpdateType(UpdateType updateType) { return (T)this; }
        public T TimeScale(float timeScale) { return (T)this; }
        public T Id(string id) { return (T)this; }
        public T IntId(int id) { return (T)this; }
        public T OnStart(TweenDelegate.TweenCallback function) { onStart = function; return (T)this; }
        public T OnStart(TweenDelegate.TweenCallbackWParms function, params object[] parms) { onStartW = function; startParms = parms; return (T)this; }
        public T OnUpdate(TweenDelegate.TweenCallback function) { onUpdate = function; return (T)this; }
        public T OnUpdate(TweenDelegate.TweenCallbackWParms function, params object[] parms) { onUpdateW = function; updateParms = parms; return (T)this; }
        public T OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return (T)this; }
        public T OnComplete(TweenDelegate.TweenCallbackWParms function, params object[] parms) { onCompleteW = function; completeParms = parms; return (T)this; }
        public T OnStepComplete(TweenDelegate.TweenCallback function) { onStepComplete = function; return (T)this; }
        public T OnStepComplete(TweenDelegate.TweenCallbackWParms function, params object[] parms) { onStepCompleteW = function; stepParms = parms; return (T)this; }

        internal void ApplyTo(ABSTweenComponent tween)
        {
            tween.delay = delay;
            tween.loopCount = loops == 0 ? 1 : loops;
            tween.loopType = loopType;
            tween.autoKill = autoKill && loops >= 0;
            tween.onStart = onStart;
            tween.onStartW = onStartW;
            tween.startParms = startParms;
            tween.onUpdate = onUpdate;
            tween.onUpdateW = onUpdateW;
            tween.updateParms = updateParms;
            tween.onComplete = onComplete;
            tween.onCompleteW = onCompleteW;
            tween.completeParms = completeParms;
            tween.onStepComplete = onStepComplete;
            tween.onStepCompleteW = onStepCompleteW;
            tween.stepParms = stepParms;
        }
    }

    public class TweenParms : ABSTweenParms<TweenParms>
    {
        internal readonly List<PropInfo> props = new List<PropInfo>();
        internal EaseType ease = EaseType.EaseOutQuart;
        internal bool speedBased;

        internal class PropInfo
        {
            public string Name;
            public object End;
            public bool Relative;
        }

        public TweenParms Prop(string propName, object endVal) { return Prop(propName, endVal, false); }

        public TweenParms Prop(string propName, object endVal, bool isRelative)
        {
            props.Add(new PropInfo { Name = propName, End = endVal, Relative = isRelative });
            return this;
        }

        public TweenParms NewProp(string propName, object endVal) { props.Clear(); return Prop(propName, endVal); }
        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        public TweenParms SpeedBased() { speedBased = true; return this; }
        public TweenParms SpeedBased(bool speedBased) { this.speedBased = speedBased; return this; }
    }

    public class SequenceParms : ABSTweenParms<SequenceParms>
    {
    }

    public class Tweener : ABSTweenComponent
    {
        private readonly object targetObject;
        private readonly float tweenDuration;
        private readonly TweenParms parms;
        private readonly List<Channel> channels = new List<Channel>();

        private class Channel
        {
            public Func<object> Get;
            public Action<object> Set;
            public object Start;
            public object End;
        }

        internal Tweener(object target, float duration, TweenParms parms)
        {
            targetObject = target;
            tweenDuration = duration;
            this.parms = parms;
            parms.ApplyTo(this);
        }

        public object target { get { return targetObject; } }
        public override float duration { get { return actualDuration; } }

        private float actualDuration
        {
            get
            {
                if (!parms.speedBased || channels.Count == 0)
                {
                    return tweenDuration;
                }
                float distance = Distance(channels[0].Start, channels[0].End);
                return tweenDuration <= 0f ? 0f : distance / tweenDuration;
            }
        }

        internal override IEnumerable<object> Targets()
        {
            yield return targetObject;
        }

        internal override void Begin()
        {
            foreach (TweenParms.PropInfo prop in parms.props)
            {
                Channel channel = Bind(prop.Name);
                if (channel == null)
                {
                    UnityEngine.Debug.LogWarning("HOTween: " + targetObject.GetType().Name + " has no property " + prop.Name);
                    continue;
                }
                channel.Start = channel.Get();
                channel.End = prop.Relative ? Add(channel.Start, prop.End) : Convert(prop.End, channel.Start);
                channels.Add(channel);
            }
        }

        private Channel Bind(string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = targetObject.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanRead && p.CanWrite)
                {
                    return new Channel { Get = () => p.GetValue(targetObject), Set = v => p.SetValue(targetObject, v) };
                }
                FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return new Channel { Get = () => f.GetValue(targetObject), Set = v => f.SetValue(targetObject, v) };
                }
            }
            return null;
        }

        internal override void Apply(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            if (targetObject is UnityEngine.Object o && o == null)
            {
                Kill();
                return;
            }
            float d = actualDuration;
            float k = d <= 0f ? 1f : Easing.Evaluate(parms.ease, Mathf.Clamp01(time / d));
            foreach (Channel c in channels)
            {
                c.Set(Lerp(c.Start, c.End, k));
            }
        }

        private static object Convert(object end, object start)
        {
            if (start is int && !(end is int)) return System.Convert.ToInt32(end);
            if (start is float && !(end is float)) return System.Convert.ToSingle(end);
            if (start is Vector3 && end is Vector2 v2) return (Vector3)v2;
            if (start is Vector2 && end is Vector3 v3) return (Vector2)v3;
            return end;
        }

        private static object Add(object a, object b)
        {
            switch (a)
            {
                case float f: return f + System.Convert.ToSingle(b);
                case int i: return i + System.Convert.ToInt32(b);
                case Vector3 v: return v + (b is Vector2 bv2 ? (Vector3)bv2 : (Vector3)b);
                case Vector2 v: return v + (b is Vector3 bv3 ? (Vector2)bv3 : (Vector2)b);
                case Color c: return c + (Color)b;
                default: return b;
            }
        }

        private static object Lerp(object a, object b, float k)
        {
            switch (a)
            {
                case float f: return f + ((float)b - f) * k;
                case int i: return (int)Math.Round(i + ((int)b - i) * k);
                case double d: return d + ((double)b - d) * k;
                case Vector3 v: return v + ((Vector3)b - v) * k;
                case Vector2 v: return v + ((Vector2)b - v) * k;
                case Color c: Color e = (Color)b; return new Color(c.r + (e.r - c.r) * k, c.g + (e.g - c.g) * k, c.b + (e.b - c.b) * k, c.a + (e.a - c.a) * k);
                case Rect r: Rect s = (Rect)b; return new Rect(r.x + (s.x - r.x) * k, r.y + (s.y - r.y) * k, r.width + (s.width - r.width) * k, r.height + (s.height - r.height) * k);
                default: return k >= 1f ? b : a;
            }
        }

        private static float Distance(object a, object b)
        {
            switch (a)
            {
                case float f: return Math.Abs((float)b - f);
                case int i: return Math.Abs((int)b - i);
                case Vector3 v: return ((Vector3)b - v).magnitude;
                case Vector2 v: return ((Vector2)b - v).magnitude;
                default: return 1f;
            }
        }
    }

    public class Sequence : ABSTweenComponent
    {
        private readonly List<KeyValuePair<float, object>> items = new List<KeyValuePair<float, object>>();
        private float length;
        private float played;

        public Sequence()
        {
            paused = true;
            HOTween.Add(this);
        }

        public Sequence(SequenceParms parms) : this()
        {
            parms.ApplyTo(this);
        }

        public override float duration { get { return length; } }

        public float Append(ABSTweenComponent tween)
        {
            Adopt(tween);
            items.Add(new KeyValuePair<float, object>(length, tween));
            length += tween.fullDuration + tween.delay;
            return length;
        }

        public float Insert(float time, ABSTweenComponent tween)
        {
            Adopt(tween);
            items.Add(new KeyValuePair<float, object>(time, tween));
            length = Math.Max(length, time + tween.fullDuration + tween.delay);
            return length;
        }

        public float AppendInterval(float interval)
        {
            length += interval;
            return length;
        }

        public float AppendCallback(TweenDelegate.TweenCallback callback)
        {
            items.Add(new KeyValuePair<float, object>(length, callback));
            return length;
        }

        public float InsertCallback(float time, TweenDelegate.TweenCallback callback)
        {
            items.Add(new KeyValuePair<float, object>(time, callback));
            return length;
        }

        private static void Adopt(ABSTweenComponent tween)
        {
            HOTween.Detach(tween);
            tween.autoKill = false;
        }

        internal override IEnumerable<object> Targets()
        {
            return items.Select(i => i.Value).OfType<ABSTweenComponent>().SelectMany(t => t.Targets());
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float time)
        {
            foreach (KeyValuePair<float, object> item in items)
            {
                if (item.Value is ABSTweenComponent tween)
                {
                    if (time >= item.Key)
                    {
                        float local = time - item.Key - tween.delay;
                        if (local >= 0f)
                        {
                            if (!tween.started)
                            {
                                tween.started = true;
                                tween.Begin();
                                ABSTweenComponent.Call(tween.onStart, tween.onStartW, tween.startParms, tween);
                            }
                            tween.Apply(Math.Min(local, tween.duration));
                            ABSTweenComponent.Call(tween.onUpdate, tween.onUpdateW, tween.updateParms, tween);
                            if (local >= tween.duration && !tween.complete)
                            {
                                tween.complete = true;
                                ABSTweenComponent.Call(tween.onComplete, tween.onCompleteW, tween.completeParms, tween);
                            }
                        }
                    }
                }
                else if (item.Value is TweenDelegate.TweenCallback callback && time >= item.Key && played <= item.Key && (played < item.Key || item.Key == 0f))
                {
                    callback();
                }
            }
            played = time;
            if (time <= 0f)
            {
                foreach (ABSTweenComponent tween in items.Select(i => i.Value).OfType<ABSTweenComponent>())
                {
                    tween.complete = false;
                }
                played = -1f;
            }
        }
    }

    public static class HOTween
    {
        private static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        private static bool hooked;

        public static Tweener To(object target, float duration, string propName, object endValue)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue));
        }

        public static Tweener To(object target, float duration, string propName, object endValue, bool isRelative)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue, isRelative));
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tweener = new Tweener(target, duration, parms);
            Add(tweener);
            return tweener;
        }

        internal static void Add(ABSTweenComponent tween)
        {
            if (!hooked)
            {
                hooked = true;
                Host.OnFrame += Update;
                Host.OnReset += () => tweens.Clear();
            }
            tweens.Add(tween);
        }

        internal static void Detach(ABSTweenComponent tween)
        {
            tweens.Remove(tween);
        }

        public static int Kill()
        {
            int n = tweens.Count;
            foreach (ABSTweenComponent t in tweens.ToArray())
            {
                t.Kill();
            }
            tweens.Clear();
            return n;
        }

        public static int Kill(object target)
        {
            int n = 0;
            foreach (ABSTweenComponent t in tweens.ToArray())
            {
                if (t == target || t.Targets().Contains(target))
                {
                    t.Kill();
                    tweens.Remove(t);
                    n++;
                }
            }
            return n;
        }

        public static int Complete(object target)
        {
            int n = 0;
            foreach (ABSTweenComponent t in tweens.ToArray())
            {
                if (t.Targets().Contains(target))
                {
                    t.Complete();
                    n++;
                }
            }
            return n;
        }

        public static bool IsTweening(object target)
        {
            return tweens.Any(t => !t.complete && !t.killed && t.Targets().Contains(target));
        }

        public static void Init()
        {
        }

        public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
        {
        }

        private static void Update()
        {
            foreach (ABSTweenComponent t in tweens.ToArray())
            {
                if (!t.Step(Time.deltaTime))
                {
                    tweens.Remove(t);
                }
            }
        }

    }

    internal static class Easing
    {
        public static float Evaluate(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.EaseInOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case EaseType.EaseInQuad: return In(t, 2);
                case EaseType.EaseOutQuad: return Out(t, 2);
                case EaseType.EaseInOutQuad: return InOut(t, 2);
                case EaseType.EaseInCubic: return In(t, 3);
                case EaseType.EaseOutCubic: return Out(t, 3);
                case EaseType.EaseInOutCubic: return InOut(t, 3);
                case EaseType.EaseInQuart: return In(t, 4);
                case EaseType.EaseOutQuart: return Out(t, 4);
                case EaseType.EaseInOutQuart: return InOut(t, 4);
                case EaseType.EaseInQuint: return In(t, 5);
                case EaseType.EaseOutQuint: return Out(t, 5);
                case EaseType.EaseInOutQuint: return InOut(t, 5);
                case EaseType.EaseInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case EaseType.EaseOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case EaseType.EaseInOutExpo: return t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
                case EaseType.EaseInCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case EaseType.EaseInOutCirc: return t < 0.5f ? (1f - (float)Math.Sqrt(1 - 4 * t * t)) / 2f : ((float)Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1f) / 2f;
                case EaseType.EaseInElastic: return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
                case EaseType.EaseOutElastic: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case EaseType.EaseInOutElastic: return t < 0.5f ? Evaluate(EaseType.EaseInElastic, t * 2) / 2f : 0.5f + Evaluate(EaseType.EaseOutElastic, t * 2 - 1) / 2f;
                case EaseType.EaseInBack: return 2.70158f * t * t * t - 1.70158f * t * t;
                case EaseType.EaseOutBack: return 1f + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (float)Math.Pow(t - 1, 2);
                case EaseType.EaseInOutBack: return t < 0.5f ? Evaluate(EaseType.EaseInBack, t * 2) / 2f : 0.5f + Evaluate(EaseType.EaseOutBack, t * 2 - 1) / 2f;
                case EaseType.EaseInBounce: return 1f - Bounce(1f - t);
                case EaseType.EaseOutBounce: return Bounce(t);
                case EaseType.EaseInOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2 * t)) / 2f : (1f + Bounce(2 * t - 1)) / 2f;
                default: return t;
            }
        }

        private static float In(float t, int p) { return (float)Math.Pow(t, p); }
        private static float Out(float t, int p) { return 1f - (float)Math.Pow(1 - t, p); }
        private static float InOut(float t, int p) { return t < 0.5f ? (float)Math.Pow(2, p - 1) * (float)Math.Pow(t, p) : 1f - (float)Math.Pow(-2 * t + 2, p) / 2f; }

        private static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
