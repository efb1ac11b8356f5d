// Stand-in for the Unity engine: renderers, materials, colliders, cameras, particles, audio clips and
// the immediate-mode GUI. Nothing is drawn; each holds the values the game sets and reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public void RecalculateBounds() { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                shader = source.shader;
                foreach (KeyValuePair<string, float> f in source.floats) floats[f.Key] = f.Value;
                foreach (KeyValuePair<string, Color> c in source.colors) colors[c.Key] = c.Value;
            }
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public bool HasProperty(string property) { return floats.ContainsKey(property) || colors.ContainsKey(property); }
        public void SetTexture(string property, Texture value) { }
    }

    public class Renderer : Component
    {
        private Material material0;

        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material material
        {
            get
            {
                if (material0 == null)
                {
                    material0 = new Material { name = name };
                }
                return material0;
            }
            set { material0 = value; }
        }

        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        public Material[] materials
        {
            get { return new[] { material }; }
            set { material = value.Length > 0 ? value[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
            set { materials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
    }

    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Every enabled box collider the ray passes through (boxes are taken unrotated).</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 center = box.transform.TransformPoint(box.center);
                Vector3 half = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3 && box.enabled; ++i)
                {
                    float low = center[i] - Math.Abs(half[i]), high = center[i] + Math.Abs(half[i]);
                    if (ray.direction[i] == 0f)
                    {
                        far = (ray.origin[i] < low || ray.origin[i] > high) ? float.MinValue : far;
                        continue;
                    }
                    float t1 = (low - ray.origin[i]) / ray.direction[i], t2 = (high - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (box.enabled && far >= Math.Max(near, 0f))
                {
                    hits.Add(new RaycastHit { collider = box, point = ray.origin + ray.direction * Math.Max(near, 0f) });
                }
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            return new RaycastHit[0];
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            return new RaycastHit[0];
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction)
        {
            return RaycastAll(new Ray(origin, direction));
        }
    }

    public class Camera : Behaviour
    {
        private static Camera mainCamera;

        public static Camera main
        {
            get
            {
                if (mainCamera == null)
                {
                    GameObject tagged = GameObject.FindWithTag("MainCamera");
                    mainCamera = tagged != null ? tagged.GetComponent<Camera>() : FindObjectOfType<Camera>();
                }
                return mainCamera;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(p), Vector3.forward);
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float remainingLifetime { get { return lifetime; } set { lifetime = value; } }
            public float startLifetime { get; set; }
            public Color32 color { get; set; }
            public float size { get; set; }
        }

        private readonly List<Particle> particles = new List<Particle>();
        private bool playing;
        private float started;

        // a system that does not loop stops once its duration has passed
        public bool isPlaying { get { return playing && (loop || Time.time - started < duration); } }
        public bool isStopped { get { return !isPlaying; } }
        public bool loop { get; set; }
        public float duration { get; set; } = 1f;
        public float startLifetime { get; set; } = 1f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float emissionRate { get; set; }
        public bool enableEmission { get; set; } = true;
        public bool playOnAwake { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public int maxParticles { get; set; } = 1000;
        public int particleCount { get { return particles.Count; } }
        public float time { get; set; }

        public void Play() { playing = true; started = Time.time; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { playing = false; }
        public void Clear() { particles.Clear(); }
        public void Clear(bool withChildren) { Clear(); }
        public bool IsAlive() { return isPlaying || particles.Count > 0; }
        public bool IsAlive(bool withChildren) { return IsAlive(); }
        public void Simulate(float t) { }

        public void Emit(int count)
        {
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                particles.Add(new Particle { position = transform.position, lifetime = startLifetime, startLifetime = startLifetime, size = startSize, color = startColor });
            }
        }

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            for (int i = 0; i < size; i++)
            {
                if (buffer[i].lifetime > 0)
                {
                    particles.Add(buffer[i]);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void Play(string name) { }
    }

    public sealed class GUILayoutOption
    {
        internal readonly float value;

        internal GUILayoutOption(float value)
        {
            this.value = value;
        }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
        }

        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }
        public Vector2 mousePosition { get; set; }
        public void Use() { }
    }

    /// <summary>
    /// The immediate-mode GUI draws nothing here; a test presses a button by naming it in PressedButtons
    /// (and types into a field through TextFieldValues) before the frame that draws it.
    /// </summary>
    public static class GUI
    {
        public static readonly HashSet<string> PressedButtons = new HashSet<string>();
        public static readonly List<string> Drawn = new List<string>();

        /// <summary>What a user types into the field drawn after a label, keyed by that label; typed once.</summary>
        public static readonly Dictionary<string, string> TextFieldValues = new Dictionary<string, string>();
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static GUISkin skin { get; set; } = new GUISkin();

        internal static string Type(string text)
        {
            string label = Drawn.Count > 0 ? Drawn[Drawn.Count - 1] : "";
            if (TextFieldValues.TryGetValue(label, out string typed))
            {
                TextFieldValues.Remove(label);
                return typed;
            }
            return text;
        }

        internal static bool Press(string text)
        {
            Drawn.Add(text);
            return PressedButtons.Remove(text);
        }

        public static bool Button(Rect position, string text) { return Press(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Press(text); }
        public static void Box(Rect position, string text) { Drawn.Add(text); }
        public static void Box(Rect position, string text, GUIStyle style) { Drawn.Add(text); }
        public static void Label(Rect position, string text) { Drawn.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Drawn.Add(text); }
        public static string TextField(Rect position, string text) { return Type(text); }
        public static string TextField(Rect position, string text, GUIStyle style) { return Type(text); }
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(0); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Drawn.Add(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Drawn.Add(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Press(text) ? !value : value; }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Type(text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Type(text); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
    }
}
