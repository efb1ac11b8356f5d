// Stand-in for 2D Toolkit (tk2d): sprites hold their collection, sprite and colour; tk2dUIItem raises its
// C# events and sends its message to its target, as a tap does. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
    public Vector3[] boundsData = { Vector3.zero, Vector3.one };
    public Vector3[] untrimmedBoundsData = { Vector3.zero, Vector3.one };
}

/// <summary>A blank collection: any sprite name asked for is taken in, so sprite ids stay stable.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
    public string spriteCollectionName;
    private readonly List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>();

    public tk2dSpriteCollectionData inst
    {
        get { return this; }
    }

    public tk2dSpriteDefinition[] spriteDefinitions
    {
        get { return definitions.ToArray(); }
    }

    public int Count
    {
        get { return definitions.Count; }
    }

    public int GetSpriteIdByName(string name)
    {
        int index = definitions.FindIndex(d => d.name == name);
        if (index >= 0)
        {
            return index;
        }
        definitions.Add(new tk2dSpriteDefinition { name = name });
        return definitions.Count - 1;
    }

    public int GetSpriteIdByName(string name, int defaultValue)
    {
        return GetSpriteIdByName(name);
    }

    public string NameForId(int id)
    {
        return id >= 0 && id < definitions.Count ? definitions[id].name : null;
    }
}

public static class tk2dSystem
{
    public static string CurrentPlatform { get; set; } = "2x";
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    public event Action<tk2dBaseSprite> SpriteChanged;

    [SerializeField]
    private tk2dSpriteCollectionData collection;
    [SerializeField]
    private int _spriteId;
    [SerializeField]
    private Color _color = Color.white;
    [SerializeField]
    private Vector3 _scale = Vector3.one;

    public tk2dSpriteCollectionData Collection
    {
        get { return collection; }
        set { collection = value; }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set { SetSprite(value); }
    }

    public string SpriteName
    {
        get { return collection == null ? null : collection.NameForId(_spriteId); }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            return collection == null || _spriteId < 0 || _spriteId >= collection.Count
                ? new tk2dSpriteDefinition()
                : collection.spriteDefinitions[_spriteId];
        }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public int SortingOrder { get; set; }
    public bool FlipX { get; set; }
    public bool FlipY { get; set; }

    public void SetSprite(int newSpriteId)
    {
        _spriteId = newSpriteId;
        SpriteChanged?.Invoke(this);
    }

    public bool SetSprite(string spriteName)
    {
        if (collection == null)
        {
            collection = new GameObject("Collection").AddComponent<tk2dSpriteCollectionData>();
            collection.gameObject.SetActive(false);
        }
        SetSprite(collection.GetSpriteIdByName(spriteName));
        return true;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        collection = newCollection;
        SetSprite(newSpriteId);
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        return SetSprite(spriteName);
    }

    public int GetSpriteIdByName(string name)
    {
        return collection == null ? -1 : collection.GetSpriteIdByName(name);
    }

    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, Vector3.one);
    }

    public Bounds GetUntrimmedBounds()
    {
        return GetBounds();
    }

    public void ForceBuild()
    {
    }

    public virtual void Build()
    {
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions { get; set; } = new Vector2(50, 50);
    public Vector4 borders { get; set; }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions { get; set; } = new Vector2(50, 50);
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipBottomLeft { get; set; } = Vector2.zero;
    public Vector2 clipTopRight { get; set; } = Vector2.one;

    public Rect ClipRect
    {
        get { return new Rect(clipBottomLeft.x, clipBottomLeft.y, clipTopRight.x - clipBottomLeft.x, clipTopRight.y - clipBottomLeft.y); }
        set
        {
            clipBottomLeft = new Vector2(value.x, value.y);
            clipTopRight = new Vector2(value.xMax, value.yMax);
        }
    }
}

public class tk2dCamera : MonoBehaviour
{
    private static tk2dCamera instance;

    public static tk2dCamera Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<tk2dCamera>();
            }
            return instance;
        }
    }

    public Rect ScreenExtents
    {
        get
        {
            Camera cam = ScreenCamera;
            float h = cam == null ? 7.2f : cam.orthographicSize * 2f, w = h * Screen.width / Screen.height;
            return new Rect(-w / 2, -h / 2, w, h);
        }
    }

    public Vector2 TargetResolution
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }

    public Camera ScreenCamera
    {
        get { return GetComponent<Camera>(); }
    }

    public static tk2dCamera CameraForLayer(int layer)
    {
        return Instance;
    }
}

/// <summary>A button or touch area. SimulateClick does what a finger does: down, up, click, release.</summary>
public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action OnHoverOver;
    public event Action OnHoverOut;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnClickUIItem;
    public event Action<tk2dUIItem> OnReleaseUIItem;

    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";
    public bool isChildOfAnotherUIItem;
    public bool registerPressFromChildren;
    public bool isHoverEnabled;

    public bool IsPressed { get; private set; }

    public void SimulateDown()
    {
        IsPressed = true;
        OnDown?.Invoke();
        OnDownUIItem?.Invoke(this);
        Send(SendMessageOnDownMethodName);
    }

    public void SimulateUpClick()
    {
        IsPressed = false;
        OnUp?.Invoke();
        Send(SendMessageOnUpMethodName);
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        Send(SendMessageOnClickMethodName);
        OnRelease?.Invoke();
        OnReleaseUIItem?.Invoke(this);
        Send(SendMessageOnReleaseMethodName);
    }

    /// <summary>A finger reaches only an active, enabled item whose collider (if it has one) is on.</summary>
    public void SimulateClick()
    {
        Collider touch = GetComponent<Collider>();
        if (!enabled || !gameObject.activeInHierarchy || (touch != null && !touch.enabled))
        {
            return;
        }
        SimulateDown();
        SimulateUpClick();
    }

    public void HoverOver()
    {
        OnHoverOver?.Invoke();
    }

    public void HoverOut()
    {
        OnHoverOut?.Invoke();
    }

    private void Send(string method)
    {
        if (!string.IsNullOrEmpty(method))
        {
            (sendMessageTarget ?? gameObject).SendMessage(method, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class tk2dUIDragItem : tk2dUIItem
{
}

public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager instance;

    public static tk2dUIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<tk2dUIManager>();
            }
            return instance;
        }
    }

    public bool InputEnabled { get; set; } = true;
    public Camera UICamera { get; set; }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    private float value;

    public event Action<tk2dUIScrollableArea> OnScroll;

    public float ContentLength { get; set; }
    public float VisibleAreaLength { get; set; } = 1f;

    public float Value
    {
        get { return value; }
        set
        {
            this.value = Mathf.Clamp01(value);
            OnScroll?.Invoke(this);
        }
    }

    public void SimulateBackgroundButtonDown()
    {
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    private string text = "";

    public event Action<tk2dUITextInput> OnTextChange;

    public string Text
    {
        get { return text; }
        set
        {
            text = value ?? "";
            OnTextChange?.Invoke(this);
        }
    }
}

namespace tk2dRuntime.TileMap
{
    [Serializable]
    public class TileInfo
    {
        public string stringVal = "";
        public int intVal;
        public float floatVal;
    }

    public class Layer
    {
        public readonly Dictionary<long, int> Tiles = new Dictionary<long, int>();
    }
}

/// <summary>
/// A tile map of ints per layer; tile ids map to TileInfo through its data. The scene's tiles come from a text
/// layout: line y holds the row's cells, separated by spaces, each cell the tile's stringVal ("." for no tile).
/// </summary>
public class tk2dTileMap : MonoBehaviour
{
    public int width = 64;
    public int height = 64;
    public float tileSize = 1f;
    public TextAsset layout;
    public tk2dRuntime.TileMap.TileInfo[] tileInfo = new tk2dRuntime.TileMap.TileInfo[0];
    private readonly List<tk2dRuntime.TileMap.Layer> layers = new List<tk2dRuntime.TileMap.Layer> { new tk2dRuntime.TileMap.Layer() };

    private void Awake()
    {
        if (layout == null)
        {
            return;
        }
        List<string> kinds = new List<string>();
        string[] rows = layout.text.Split('\n');
        for (int y = 0; y < rows.Length; ++y)
        {
            string[] cells = rows[y].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int x = 0; x < cells.Length; ++x)
            {
                if (cells[x] != ".")
                {
                    if (!kinds.Contains(cells[x]))
                    {
                        kinds.Add(cells[x]);
                    }
                    SetTile(x, y, 0, kinds.IndexOf(cells[x]));
                }
            }
        }
        tileInfo = kinds.ConvertAll(k => new tk2dRuntime.TileMap.TileInfo { stringVal = k }).ToArray();
    }

    public tk2dRuntime.TileMap.Layer[] Layers
    {
        get { return layers.ToArray(); }
    }

    public int GetTile(int x, int y, int layer)
    {
        return layer < layers.Count && layers[layer].Tiles.TryGetValue(((long)x << 32) | (uint)y, out int id) ? id : -1;
    }

    public void SetTile(int x, int y, int layer, int tile)
    {
        while (layers.Count <= layer)
        {
            layers.Add(new tk2dRuntime.TileMap.Layer());
        }
        layers[layer].Tiles[((long)x << 32) | (uint)y] = tile;
    }

    public tk2dRuntime.TileMap.TileInfo GetTileInfoForTileId(int tileId)
    {
        return tileId >= 0 && tileId < tileInfo.Length ? tileInfo[tileId] : null;
    }

    public bool GetTileAtPosition(Vector3 position, out int x, out int y)
    {
        Vector3 local = transform.InverseTransformPoint(position);
        x = Mathf.FloorToInt(local.x / tileSize);
        y = Mathf.FloorToInt(local.y / tileSize);
        return x >= 0 && y >= 0 && x < width && y < height;
    }

    public Vector3 GetTilePosition(int x, int y)
    {
        return transform.TransformPoint(new Vector3((x + 0.5f) * tileSize, (y + 0.5f) * tileSize, 0));
    }
}
