// Stand-in for TextMesh Pro: a text component that holds its text, colour and material; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, Midline }

    public enum TextContainerAnchors { TopLeft, Top, TopRight, Left, Middle, Right, BottomLeft, Bottom, BottomRight, Custom }

    public class TextContainer
    {
        public TextContainerAnchors anchorPosition { get; set; } = TextContainerAnchors.Middle;
        public float width { get; set; } = 20f;
        public float height { get; set; } = 5f;
        public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
        public Rect rect { get { return new Rect(-width / 2, -height / 2, width, height); } }
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int lineCount;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : MonoBehaviour
    {
        private string content = "";
        private Material material;
        private readonly TMP_TextInfo info = new TMP_TextInfo();

        public string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }

        public Color color { get; set; } = Color.white;
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; }
        public bool enableWordWrapping { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public int MaxVisibleCharacters { get { return maxVisibleCharacters; } set { maxVisibleCharacters = value; } }
        public TextContainer textContainer { get; } = new TextContainer();

        public Material fontMaterial
        {
            get { return material ?? (material = new Material { name = name }); }
            set { material = value; }
        }

        public Material fontSharedMaterial
        {
            get { return fontMaterial; }
            set { fontMaterial = value; }
        }

        public TMP_TextInfo textInfo
        {
            get
            {
                info.characterCount = content.Length;
                info.lineCount = lineCount;
                return info;
            }
        }

        public int lineCount
        {
            get { return content.Length == 0 ? 0 : content.Split('\n').Length; }
        }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(content.Length * fontSize * 0.01f, lineCount * fontSize * 0.02f, 0)); }
        }

        public void SetText(string text)
        {
            this.text = text;
        }

        public void SetText(string format, float arg0)
        {
            text = Format(format, arg0);
        }

        public void SetText(string format, float arg0, float arg1)
        {
            text = Format(Format(format, arg0), arg1, 1);
        }

        private static string Format(string format, float value, int index = 0)
        {
            string token = "{" + index;
            int start = format.IndexOf(token, System.StringComparison.Ordinal);
            if (start < 0)
            {
                return format;
            }
            int end = format.IndexOf('}', start);
            string spec = format.Substring(start + token.Length, end - start - token.Length);
            int decimals = spec.StartsWith(":") && int.TryParse(spec.Substring(1), out int d) ? d : 0;
            return format.Substring(0, start) + value.ToString("F" + decimals) + format.Substring(end + 1);
        }

        public void ForceMeshUpdate()
        {
        }
    }
}
