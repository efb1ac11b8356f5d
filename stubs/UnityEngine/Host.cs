// Stand-in for the Unity player itself: the frame loop on a simulated clock, the lifecycle messages
// (Awake, OnEnable, Start, FixedUpdate once a frame, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnLevelWasLoaded), coroutines,
// Invoke, deferred Destroy, scene loading from plain text lists in Resources/Scenes, and blank
// placeholders for serialized references that no scene sets. The start program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags InstanceFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        public static readonly List<string> SceneNames = new List<string>
        {
            "SplashScene", "BootScene", "StaticScene", "TownScene", "MapScene", "CampaignScene", "DuelScene"
        };

        /// <summary>Called once a frame after LateUpdate (plug-in stand-ins such as tweens hook in here).</summary>
        public static event Action OnFrame;

        /// <summary>Every exception a game callback threw; Unity logs them and goes on, and so does this host.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static float FrameTime = 1f / 30f;
        public static bool IsEditor;
        public static bool IsDebugBuild;
        public static bool QuitRequested;
        public static string LoadedLevelName = "";
        public static int FrameCount;
        internal static bool CreatingAssets;
        internal static int FillOnAdd;

        private static string dataFolder;
        private static string resourcesFolder;

        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    dataFolder = Environment.GetEnvironmentVariable("BANDITS_DATA") ??
                                 Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bandits");
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            set
            {
                dataFolder = value;
                PlayerPrefs.Reload();
            }
        }

        public static string ResourcesFolder
        {
            get { return resourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { resourcesFolder = value; }
        }

        /// <summary>Drops every object, coroutine and timer and resets the clock: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            roots.Clear();
            awoken.Clear();
            started.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            Errors.Clear();
            Time.Reset();
            FrameCount = 0;
            QuitRequested = false;
            LoadedLevelName = "";
            OnReset?.Invoke();
        }

        public static event Action OnReset;

        #region Frames

        public static void RunFrame()
        {
            ProcessLoads();
            Time.Advance(FrameTime);
            FrameCount++;

            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (!started.Contains(mb) && awoken.Contains(mb))
                {
                    started.Add(mb);
                    object result = Call(mb, "Start", null);
                    if (result is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (started.Contains(mb))
                {
                    Call(mb, "FixedUpdate", null);
                    Call(mb, "Update", null);
                }
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (started.Contains(mb))
                {
                    Call(mb, "LateUpdate", null);
                }
            }
            GUI.Drawn.Clear();
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (started.Contains(mb))
                {
                    Call(mb, "OnGUI", null);
                }
            }
            try
            {
                OnFrame?.Invoke();
            }
            catch (Exception e)
            {
                Report(e);
            }
            RunCoroutines(true);
            RunDestroys();
            Input.PressedKeys.Clear();
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 0.0001f && !QuitRequested)
            {
                RunFrame();
            }
        }

        /// <summary>Runs frames until the condition holds or the seconds of game time run out; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            float end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time >= end || QuitRequested)
                {
                    return false;
                }
                RunFrame();
            }
            return true;
        }

        /// <summary>Lets the clock jump ahead, as when the phone sleeps, without running frames.</summary>
        public static void Skip(float seconds)
        {
            Time.Advance(seconds);
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root.transform, list);
            }
            return list;
        }

        private static void Collect(Transform t, List<MonoBehaviour> list)
        {
            if (!t.gameObject.selfActive || t.destroyed)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (c is MonoBehaviour mb && mb.isEnabled && !mb.destroyed)
                {
                    list.Add(mb);
                }
            }
            foreach (Transform child in t.Children)
            {
                Collect(child, list);
            }
        }

        #endregion

        #region Scene graph

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                t.gameObject.isAsset = asset;
            }
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return roots.Where(r => !r.destroyed).ToArray();
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in Roots())
            {
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    if (!t.destroyed)
                    {
                        yield return t.gameObject;
                    }
                }
            }
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb && !awoken.Contains(mb))
            {
                awoken.Add(mb);
                Call(mb, "Awake", null);
                if (mb.isEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "OnEnable", null);
                }
            }
        }

        internal static bool IsAwake(MonoBehaviour mb)
        {
            return awoken.Contains(mb);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset)
            {
                return;
            }
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                if (t.gameObject.activeInHierarchy != active)
                {
                    continue;
                }
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed)
                    {
                        continue;
                    }
                    if (active)
                    {
                        if (!awoken.Contains(mb))
                        {
                            Awaken(mb);
                        }
                        else if (mb.isEnabled)
                        {
                            Call(mb, "OnEnable", null);
                        }
                    }
                    else if (awoken.Contains(mb) && mb.isEnabled)
                    {
                        Call(mb, "OnDisable", null);
                        StopCoroutines(mb, co => true);
                    }
                }
            }
        }

        private static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static GameObject CloneHierarchy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasCreating = CreatingAssets;
            CreatingAssets = true;
            GameObject copy = CloneNode(original, null, map);
            CreatingAssets = wasCreating;
            copy.name = original.name + "(Clone)";
            foreach (Object clone in map.Values)
            {
                if (clone is Component c && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            SetAsset(copy, false);
            AddRoot(copy);
            if (copy.activeInHierarchy)
            {
                foreach (Transform t in copy.transform.SelfAndDescendants())
                {
                    if (t.gameObject.activeInHierarchy)
                    {
                        foreach (Component c in t.gameObject.components.ToArray())
                        {
                            Awaken(c);
                        }
                    }
                }
            }
            return copy;
        }

        private static GameObject CloneNode(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, false);
            map[original] = copy;
            copy.selfActive = original.selfActive;
            copy.isBlankArt = original.isBlankArt;
            copy.tag = original.tag;
            copy.layer = original.layer;
            Transform ot = original.transform, ct = copy.transform;
            map[ot] = ct;
            if (parent != null)
            {
                ct.SetParent(parent, false);
            }
            ct.localPosition = ot.localPosition;
            ct.localRotation = ot.localRotation;
            ct.localScale = ot.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)c.ShallowCopy();
                ResetDelegates(cc);
                cc.gameObjectRef = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in ot.Children)
            {
                CloneNode(child.gameObject, ct, map);
            }
            return copy;
        }

        /// <summary>C# events and delegates are not serialized: a copy starts with those of a new component.</summary>
        private static void ResetDelegates(Component c)
        {
            Component fresh = null;
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFlags | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        fresh = fresh ?? (Component)Activator.CreateInstance(c.GetType(), true);
                        f.SetValue(c, f.GetValue(fresh));
                    }
                }
            }
        }

        /// <summary>A serializable class of the game's that Unity keeps inside the component that holds it.</summary>
        private static bool IsInline(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) &&
                   !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly &&
                   !typeof(IEnumerable).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
        }

        private static void Remap(object c, Dictionary<Object, Object> map, int depth = 3)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFlags | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (depth > 0 && value != null && IsInline(value.GetType()) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        object copy = MemberwiseCloneMethod.Invoke(value, null);
                        Remap(copy, map, depth - 1);
                        f.SetValue(c, copy);
                    }
                    else if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                            {
                                copy.SetValue(m, i);
                            }
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && !(value is Array) && f.FieldType.IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                        {
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> entry in pendingDestroy.ToArray())
            {
                if (entry.Value <= Time.time + 0.00001f)
                {
                    pendingDestroy.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray().Reverse())
                {
                    DestroyComponent(c);
                }
                go.destroyed = true;
                Transform parent = go.transform.parent;
                if (parent != null)
                {
                    parent.Children.Remove(go.transform);
                }
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    DestroyNow(c.gameObject);
                    return;
                }
                DestroyComponent(c);
                c.gameObject?.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && awoken.Contains(mb))
            {
                if (mb.isEnabled && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "OnDisable", null);
                }
                Call(mb, "OnDestroy", null);
                awoken.Remove(mb);
                started.Remove(mb);
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
        }

        #endregion

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            (Type, string) key = (type, name);
            if (methodCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(InstanceFlags | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
            }
            methodCache[key] = found;
            return found;
        }

        private static object Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return null;
            }
            return InvokeMethod(mb, m, arg);
        }

        private static object InvokeMethod(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool isMessage)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object result = InvokeMethod(mb, m, arg);
            if (isMessage && result is IEnumerator routine)
            {
                StartCoroutine(mb, routine);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        /// <summary>Sends a Unity message (OnApplicationPause, OnApplicationQuit ...) to every active behaviour.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                Call(mb, message, arg);
            }
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { Owner = owner, Routine = routine };
            co.Stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.Done = true;
                return co;
            }
            Step(co);
            if (!co.Done)
            {
                coroutines.Add(co);
            }
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Owner == (object)owner && match(co))
                {
                    co.Done = true;
                    coroutines.Remove(co);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Done || co.Owner.destroyed)
                {
                    coroutines.Remove(co);
                    continue;
                }
                if ((co.Waiting is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (Ready(co.Waiting))
                {
                    Step(co);
                }
                if (co.Done)
                {
                    coroutines.Remove(co);
                }
            }
        }

        private static bool Ready(object waiting)
        {
            switch (waiting)
            {
                case WaitUntilTime w:
                    return Time.time >= w.Time - 0.00001f;
                case Coroutine c:
                    return c.Done;
                case AsyncOperation op:
                    return op.isDone;
                case CustomYieldInstruction y:
                    return !y.keepWaiting;
                default:
                    return true;
            }
        }

        private class WaitUntilTime
        {
            public float Time;
        }

        private static void Step(Coroutine co)
        {
            while (co.Stack.Count > 0)
            {
                IEnumerator top = co.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.Done = true;
                    return;
                }
                if (!more)
                {
                    co.Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    co.Waiting = new WaitUntilTime { Time = Time.time + wait.Seconds };
                }
                else if (current is Coroutine other && other.Done)
                {
                    continue;
                }
                else
                {
                    co.Waiting = current;
                }
                return;
            }
            co.Done = true;
        }

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.Owner == (object)owner && i.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.OrderBy(i => i.Time).ToArray())
            {
                if (!invokes.Contains(entry) || entry.Time > Time.time + 0.00001f)
                {
                    continue;
                }
                if (entry.Owner.destroyed)
                {
                    invokes.Remove(entry);
                    continue;
                }
                if (entry.Repeat > 0)
                {
                    entry.Time += entry.Repeat;
                }
                else
                {
                    invokes.Remove(entry);
                }
                if (entry.Owner.isActiveAndEnabled)
                {
                    Call(entry.Owner, entry.Method, null);
                }
            }
        }

        #endregion

        #region Scenes

        private class PendingLoad
        {
            public string Name;
            public bool Additive;
            public AsyncOperation Operation;
        }

        public static int SceneIndex(string name)
        {
            return SceneNames.IndexOf(name);
        }

        internal static void RequestLoad(string name, bool additive, AsyncOperation op)
        {
            pendingLoads.Add(new PendingLoad { Name = name, Additive = additive, Operation = op });
        }

        /// <summary>Loads a scene at once, as the player does for the first scene.</summary>
        public static void LoadFirstScene(string name)
        {
            LoadScene(name, false);
        }

        private static void ProcessLoads()
        {
            foreach (PendingLoad load in pendingLoads.ToArray())
            {
                if (load.Operation != null)
                {
                    load.Operation.progressValue = 0.9f;
                    if (!load.Operation.allowSceneActivation)
                    {
                        continue;
                    }
                }
                pendingLoads.Remove(load);
                LoadScene(load.Name, load.Additive);
                if (load.Operation != null)
                {
                    load.Operation.progressValue = 1f;
                    load.Operation.done = true;
                }
            }
        }

        private static void LoadScene(string name, bool additive)
        {
            string file = Path.Combine(ResourcesFolder, "Scenes", name + ".txt");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scene list.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject root in roots.ToArray())
                {
                    if (!root.persistent)
                    {
                        DestroyNow(root);
                    }
                }
                LoadedLevelName = name;
            }
            Debug.Log("Loading scene " + name + (additive ? " (additive)" : ""));
            List<GameObject> created = BuildScene(File.ReadAllLines(file));
            if (!additive)
            {
                foreach (MonoBehaviour mb in ActiveBehaviours())
                {
                    Invoke(mb, "OnLevelWasLoaded", SceneIndex(name), true);
                }
            }
        }

        /// <summary>
        /// One line per object: <c>[!]Path/To/Object: Component, Component(field=Resource/Path; other=value)</c>.
        /// A leading '!' leaves the object inactive; '#' starts a comment.
        /// </summary>
        /// <summary>
        /// A prefab kept as <c>Resources/&lt;path&gt;.prefab</c>, in the scene list's form: its first object is the root.
        /// It stays an asset, as a loaded prefab does, until Instantiate copies it into the scene.
        /// </summary>
        internal static GameObject LoadPrefab(string path)
        {
            string file = Path.Combine(ResourcesFolder, path + ".prefab");
            return File.Exists(file) ? BuildScene(File.ReadAllLines(file), true).FirstOrDefault() : null;
        }

        private static List<GameObject> BuildScene(string[] lines, bool prefab = false)
        {
            List<GameObject> created = new List<GameObject>();
            List<Component> components = new List<Component>();
            Dictionary<Component, string> settings = new Dictionary<Component, string>();
            Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
            CreatingAssets = true;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                bool inactive = line.StartsWith("!");
                line = line.TrimStart('!');
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                GameObject go = ObjectAtPath(path, byPath, created);
                if (inactive)
                {
                    go.selfActive = false;
                }
                if (colon < 0)
                {
                    continue;
                }
                foreach (string spec in SplitComponents(line.Substring(colon + 1)))
                {
                    string typeName = spec, args = null;
                    int paren = spec.IndexOf('(');
                    if (paren >= 0)
                    {
                        typeName = spec.Substring(0, paren).Trim();
                        args = spec.Substring(paren + 1, spec.LastIndexOf(')') - paren - 1);
                    }
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("Scene: unknown component " + typeName);
                        continue;
                    }
                    Component c = go.GetComponent(type) ?? go.AddComponent(type);
                    components.Add(c);
                    if (args != null)
                    {
                        settings[c] = args;
                    }
                }
            }
            foreach (KeyValuePair<Component, string> entry in settings)
            {
                ApplySettings(entry.Key, entry.Value, byPath);
            }
            foreach (Component c in components)
            {
                FillPlaceholders(c, 3);
            }
            CreatingAssets = false;
            if (prefab)
            {
                return created;
            }
            foreach (GameObject go in created.Where(g => g.transform.parent == null))
            {
                SetAsset(go, false);
                AddRoot(go);
            }
            // children wake before their parents, as a loaded scene's objects do
            foreach (GameObject go in Enumerable.Reverse(created))
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        Awaken(c);
                    }
                }
            }
            return created;
        }

        private static IEnumerable<string> SplitComponents(string text)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '(') depth++;
                else if (text[i] == ')') depth--;
                else if (text[i] == ',' && depth == 0)
                {
                    string part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0) yield return part;
                    start = i + 1;
                }
            }
            string last = text.Substring(start).Trim();
            if (last.Length > 0) yield return last;
        }

        private static GameObject ObjectAtPath(string path, Dictionary<string, GameObject> byPath, List<GameObject> created)
        {
            if (byPath.TryGetValue(path, out GameObject existing))
            {
                return existing;
            }
            int slash = path.LastIndexOf('/');
            GameObject go = new GameObject(slash < 0 ? path : path.Substring(slash + 1), false);
            if (slash >= 0)
            {
                go.transform.SetParent(ObjectAtPath(path.Substring(0, slash), byPath, created).transform, false);
            }
            byPath[path] = go;
            created.Add(go);
            return go;
        }

        private static void ApplySettings(Component c, string args, Dictionary<string, GameObject> byPath)
        {
            foreach (string pair in args.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                string fieldName = pair.Substring(0, eq).Trim(), value = pair.Substring(eq + 1).Trim();
                // inline.field sets a field of a serializable class held inline; list.2.field, of a list's third
                object owner = c;
                string[] names = fieldName.Split('.');
                for (int i = 0; i < names.Length - 1 && owner != null; i++)
                {
                    if (owner is IList held && int.TryParse(names[i], out int index))
                    {
                        while (held.Count <= index)
                        {
                            held.Add(Activator.CreateInstance(held.GetType().GetGenericArguments()[0]));
                        }
                        owner = held[index];
                        continue;
                    }
                    FieldInfo inlineField = FindField(owner.GetType(), names[i]);
                    object inline = inlineField == null ? null : inlineField.GetValue(owner) ?? Activator.CreateInstance(inlineField.FieldType);
                    inlineField?.SetValue(owner, inline);
                    owner = inline;
                }
                FieldInfo f = owner == null ? null : FindField(owner.GetType(), names[names.Length - 1]);
                if (f == null)
                {
                    Debug.LogError("Scene: " + c.GetType().Name + " has no field " + fieldName);
                    continue;
                }
                f.SetValue(owner, ParseValue(f.FieldType, value, byPath));
            }
        }

        private static object ParseValue(Type type, string value, Dictionary<string, GameObject> byPath)
        {
            if (type.IsArray)
            {
                string[] parts = value.Length == 0 ? new string[0] : value.Split('|');
                Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    array.SetValue(ParseValue(type.GetElementType(), parts[i].Trim(), byPath), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string part in value.Split('|').Where(p => p.Trim().Length > 0))
                {
                    list.Add(ParseValue(type.GetGenericArguments()[0], part.Trim(), byPath));
                }
                return list;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (value.StartsWith("@"))
                {
                    GameObject target = byPath[value.Substring(1)];
                    return type == typeof(GameObject) ? (object)target : target.GetComponent(type);
                }
                Object loaded = Resources.Load(value, type);
                return loaded;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(value, type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type == typeof(Vector3))
            {
                float[] v = value.Split(' ').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
            }
            if (type == typeof(Vector2))
            {
                float[] v = value.Split(' ').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                return new Vector2(v[0], v[1]);
            }
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, InstanceFlags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        public static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out Type cached))
            {
                return cached;
            }
            Type found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = a.GetType(name, false);
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    found = types.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
                    if (found != null)
                    {
                        break;
                    }
                }
            }
            typeCache[name] = found;
            return found;
        }

        /// <summary>
        /// Fills each null serialized reference (public, or [SerializeField]) of a UnityEngine.Object type with a
        /// blank placeholder of the declared type, as the scene would hold one; arrays and lists start empty.
        /// </summary>
        internal static void FillPlaceholders(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFlags | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (f.GetValue(target) is object existing && !(existing is Object eo && eo == null))
                    {
                        if (depth > 0 && IsInline(existing.GetType()))
                        {
                            FillPlaceholders(existing, depth - 1);
                        }
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() > 1)
                    {
                        continue;
                    }
                    if (ft.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(target, Activator.CreateInstance(ft));
                    }
                    else if (typeof(Object).IsAssignableFrom(ft))
                    {
                        object placeholder = Placeholder(ft, f.Name, target as Component, depth);
                        if (placeholder != null)
                        {
                            f.SetValue(target, placeholder);
                        }
                    }
                    else if (depth > 0 && IsInline(ft))
                    {
                        // a serializable class held inline, as Unity holds it: never null
                        object inline = Activator.CreateInstance(ft);
                        FillPlaceholders(inline, depth - 1);
                        f.SetValue(target, inline);
                    }
                }
            }
        }

        internal static object Placeholder(Type type, string name, Component owner, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (depth <= 0 || (type != typeof(GameObject) && type.IsAbstract) || type == typeof(Transform) && owner == null)
                {
                    return null;
                }
                bool wasCreating = CreatingAssets;
                CreatingAssets = true;
                GameObject go = new GameObject(name, false);
                if (owner != null)
                {
                    go.transform.SetParent(owner.transform, false);
                }
                CreatingAssets = wasCreating;
                if (type == typeof(GameObject))
                {
                    return go;
                }
                if (type == typeof(Transform))
                {
                    return go.transform;
                }
                int wasFill = FillOnAdd;
                FillOnAdd = depth - 1;
                Component c = go.AddComponent(type);
                FillOnAdd = wasFill;
                return c;
            }
            if (type.IsAbstract || type == typeof(Object))
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        #endregion
    }
}
