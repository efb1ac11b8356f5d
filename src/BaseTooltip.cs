/*
 * Shared behaviour for scene tooltips, each derived from a scene singleton keyed on its own
 * subclass type. Each tooltip is drawn on a TiledBox, or on a SlicedBox when no TiledBox is
 * assigned. Init records the starting height of the box. Subclasses fill text in SetData,
 * increment itemCounts and may call RefreshHeight. ShowTooltip activates the object, shows the
 * edge sprite facing the target and places the box beside it. CloseTooltip hides it only once
 * every counted request has been closed.
 */
using UnityEngine;

public abstract class BaseTooltip<T> : BanditsSceneSingleton<T> where T : BaseTooltip<T>
{
    /// <summary>
    /// A TiledBox multiplies Height by its unit of 2, so each description line past the first adds
    /// 10 world units.
    /// </summary>
    private const int HeightPerDescriptionLine = 5;

    public tk2dSprite Top;
    public tk2dSprite Bottom;
    public tk2dSprite Left;
    public tk2dSprite Right;
    public TiledBox TiledBox;
    public TMPro.TextMeshPro Description;

    [UnityEngine.SerializeField]
    protected SlicedBox slicedBox;
    /// <summary>
    /// Counts SetData calls not yet matched by CloseTooltip; subclasses raise it, and CloseTooltip
    /// lowers it but clamps it at zero.
    /// </summary>
    protected int itemCounts = 0;
    private int baseHeight;

    protected override void Init()
    {
        base.Init();

        if (TiledBox == null)
        {
            baseHeight = slicedBox.Height;
        }
        else
        {
            baseHeight = TiledBox.Height;
        }
    }

    public void ShowTooltip(UnityEngine.Transform target, TooltipDirection direction, float xOffset, float yOffset)
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        SetDirection(direction);

        float xDiff = 0f;
        float yDiff = 0f;
        UnityEngine.Vector2 size = UnityEngine.Vector2.zero;

        if (TiledBox == null)
        {
			slicedBox.Build();
            size = new UnityEngine.Vector2(slicedBox.Width, slicedBox.Height);

            // The box centre moves away from the target by half its extent plus the caller's gap,
            // on the chosen axis only; e.g. Up with yOffset 10 and height 60 gives yDiff 40.
            switch (direction)
            {
                case TooltipDirection.Down:
                    yDiff = -yOffset - size.y * 0.5f;
                    break;
                case TooltipDirection.Up:
                    yDiff = yOffset + size.y * 0.5f;
                    break;
                case TooltipDirection.Left:
                    xDiff = -xOffset - size.x * 0.5f;
                    break;
                case TooltipDirection.Right:
                    xDiff = xOffset + size.x * 0.5f;
                    break;
            }
        }
        else
        {
            size = TiledBox.Size;

            switch (direction)
            {
                case TooltipDirection.Down:
                    yDiff = -yOffset - size.y * 0.5f;
                    break;
                case TooltipDirection.Up:
                    yDiff = yOffset + size.y * 0.5f;
                    break;
                case TooltipDirection.Left:
                    xDiff = -xOffset - size.x * 0.5f;
                    break;
                case TooltipDirection.Right:
                    xDiff = xOffset + size.x * 0.5f;
                    break;
            }
        }

        this.transform.position = new UnityEngine.Vector3(target.transform.position.x + xDiff, target.transform.position.y + yDiff, this.transform.position.z);
    }

    public void CloseTooltip()
    {
        itemCounts--;
        if (itemCounts <= 0)
        {
            itemCounts = 0;

            gameObject.SetActive(false);
        }
    }

    protected void RefreshHeight()
    {
        if (TiledBox == null)
        {
            return;
        }

        // Needs Description.ForceMeshUpdate first so lineCount is current; e.g. base 20 with 3
        // lines gives 20 + 2 * 5 = 30, then BuildPopup re-lays the pieces.
        TiledBox.Height = baseHeight + (Description.textInfo.lineCount - 1) * HeightPerDescriptionLine;
        TiledBox.BuildPopup();
    }

    public void SetDirection(TooltipDirection direction)
    {
        // All four are hidden first so only the edge facing the target stays; Down places the box
        // below the target and so shows Top.
        Top.gameObject.SetActive(false);
        Bottom.gameObject.SetActive(false);
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        switch (direction)
        {
            case TooltipDirection.Down:
                Top.gameObject.SetActive(true);
                break;
            case TooltipDirection.Up:
                Bottom.gameObject.SetActive(true);
                break;
            case TooltipDirection.Right:
                Left.gameObject.SetActive(true);
                break;
            case TooltipDirection.Left:
                Right.gameObject.SetActive(true);
                break;
        }
    }
}
