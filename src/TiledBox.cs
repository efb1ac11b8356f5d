/// <summary>
/// Lays out a nine-slice box from nine child sprites under Background: four corners, four tiled
/// edges and a tiled centre, sized by Width and Height in units of 2. Start builds it once, and
/// callers such as BaseTooltip.RefreshHeight change Height and call BuildPopup again. When
/// AdjustSprite is set, BoxType picks the sprite set first. Size reports the inner area that
/// tooltips use for their offsets.
/// </summary>
public class TiledBox : BanditsBehaviour
{
    /// <summary>
    /// Selects which of five nine-piece sprite sets BuildPopup applies.
    /// </summary>
    public enum Type : int
    {
        Light = 0,
        Medium = 1,
        Dark = 2,
        Recessed = 3,
        Paper = 4
    }

    public bool AdjustSprite;
    public Type BoxType;
    public int Width = 1;
    public int Height = 1;
    /// <summary>
    /// World units per step of Width and Height; Width 50 gives an inner width of 100.
    /// </summary>
    private int UnitWidth = 2;
    private int UnitHeight = 2;

    /// <summary>
    /// Builds once on Start, so the box shows its serialized size without any caller.
    /// </summary>
    private void Start()
    {
        BuildPopup();
    }

    public void BuildPopup()
    {
        // All nine pieces are looked up by child path on every build, so the hierarchy must keep
        // these exact names under Background.
        tk2dSprite TopLeft = transform.FindChild("Background").FindChild("TopLeft").GetComponent<tk2dSprite>();
        tk2dTiledSprite TopCenter = transform.FindChild("Background").FindChild("TopCenter").GetComponent<tk2dTiledSprite>();
        tk2dSprite TopRight = transform.FindChild("Background").FindChild("TopRight").GetComponent<tk2dSprite>();

        tk2dTiledSprite MiddleLeft = transform.FindChild("Background").FindChild("MiddleLeft").GetComponent<tk2dTiledSprite>();
        tk2dTiledSprite MiddleCenter = transform.FindChild("Background").FindChild("MiddleCenter").GetComponent<tk2dTiledSprite>();
        tk2dTiledSprite MiddleRight = transform.FindChild("Background").FindChild("MiddleRight").GetComponent<tk2dTiledSprite>();

        tk2dSprite BottomLeft = transform.FindChild("Background").FindChild("BottomLeft").GetComponent<tk2dSprite>();
        tk2dTiledSprite BottomCenter = transform.FindChild("Background").FindChild("BottomCenter").GetComponent<tk2dTiledSprite>();
        tk2dSprite BottomRight = transform.FindChild("Background").FindChild("BottomRight").GetComponent<tk2dSprite>();

        if (AdjustSprite)
        {
            // Each set numbers its pieces 1 to 9 in reading order, top-left to bottom-right; with
            // AdjustSprite off, the sprites already on the children are kept.
            switch (BoxType)
            {
                case Type.Light:
                    TopLeft.SetSprite("boxLight1");
                    TopCenter.SetSprite("boxLight2");
                    TopRight.SetSprite("boxLight3");

                    MiddleLeft.SetSprite("boxLight4");
                    MiddleCenter.SetSprite("boxLight5");
                    MiddleRight.SetSprite("boxLight6");

                    BottomLeft.SetSprite("boxLight7");
                    BottomCenter.SetSprite("boxLight8");
                    BottomRight.SetSprite("boxLight9");
                    break;
                case Type.Medium:
                    TopLeft.SetSprite("popup1");
                    TopCenter.SetSprite("popup2");
                    TopRight.SetSprite("popup3");

                    MiddleLeft.SetSprite("popup4");
                    MiddleCenter.SetSprite("popup5");
                    MiddleRight.SetSprite("popup6");

                    BottomLeft.SetSprite("popup7");
                    BottomCenter.SetSprite("popup8");
                    BottomRight.SetSprite("popup9");
                    break;
                case Type.Dark:
                    TopLeft.SetSprite("boxDescription1");
                    TopCenter.SetSprite("boxDescription2");
                    TopRight.SetSprite("boxDescription3");

                    MiddleLeft.SetSprite("boxDescription4");
                    MiddleCenter.SetSprite("boxDescription5");
                    MiddleRight.SetSprite("boxDescription6");

                    BottomLeft.SetSprite("boxDescription7");
                    BottomCenter.SetSprite("boxDescription8");
                    BottomRight.SetSprite("boxDescription9");
                    break;
                case Type.Recessed:
                    TopLeft.SetSprite("boxRecessed1");
                    TopCenter.SetSprite("boxRecessed2");
                    TopRight.SetSprite("boxRecessed3");

                    MiddleLeft.SetSprite("boxRecessed4");
                    MiddleCenter.SetSprite("boxRecessed5");
                    MiddleRight.SetSprite("boxRecessed6");

                    BottomLeft.SetSprite("boxRecessed7");
                    BottomCenter.SetSprite("boxRecessed8");
                    BottomRight.SetSprite("boxRecessed9");
                    break;
                case Type.Paper:
                    TopLeft.SetSprite("popupPaper1");
                    TopCenter.SetSprite("popupPaper2");
                    TopRight.SetSprite("popupPaper3");

                    MiddleLeft.SetSprite("popupPaper4");
                    MiddleCenter.SetSprite("popupPaper5");
                    MiddleRight.SetSprite("popupPaper6");

                    BottomLeft.SetSprite("popupPaper7");
                    BottomCenter.SetSprite("popupPaper8");
                    BottomRight.SetSprite("popupPaper9");
                    break;
            }
        }

        // The top-left corner's rendered size stands for every corner's width and for the edge
        // thickness.
        var cornerWidth = TopLeft.GetBounds().size.x;
        var cornerHeight = TopLeft.GetBounds().size.y;

        // Corner centres sit half a corner plus half the inner span from the middle; e.g. corner 8
        // and Width 50 give (8 + 100) / 2 = 54.
        var offsetX = (cornerWidth + (Width * UnitWidth)) * 0.5f;
        var offsetY = (cornerHeight + (Height * UnitHeight)) * 0.5f;

        // On the SD asset platform, when PlatformManager is initialized, the top corners, top edge
        // and bottom corners shift by 0.5; otherwise the factor is 0.
        var platformCorrectionFactorX = (BanditsSingleton<PlatformManager>.Initialized && BanditsSingleton<PlatformManager>.Instance.CurrentPlatform == PlatformManager.AssetPlatform.SD) ? 0.5f : 0f;
        TopLeft.transform.localPosition = new UnityEngine.Vector3(-offsetX - platformCorrectionFactorX, offsetY, 0f);
        TopCenter.transform.localPosition = new UnityEngine.Vector3(0f, offsetY - platformCorrectionFactorX, 0f);
        TopRight.transform.localPosition = new UnityEngine.Vector3(offsetX - platformCorrectionFactorX, offsetY, 0f);
        // Top and bottom edges tile across the inner width at corner height; side edges tile down
        // the inner height at corner width.
        TopCenter.dimensions = new UnityEngine.Vector2(Width * UnitWidth, cornerHeight);

        MiddleLeft.transform.localPosition = new UnityEngine.Vector3(-offsetX, 0, 0);
        MiddleCenter.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
        MiddleRight.transform.localPosition = new UnityEngine.Vector3(offsetX, 0, 0);
        MiddleLeft.dimensions = new UnityEngine.Vector2(cornerWidth, Height * UnitHeight);
        // The centre fills exactly the inner Width * 2 by Height * 2 area.
        MiddleCenter.dimensions = new UnityEngine.Vector2(Width * UnitWidth, Height * UnitHeight);
        MiddleRight.dimensions = new UnityEngine.Vector2(cornerWidth, Height * UnitHeight);

        BottomLeft.transform.localPosition = new UnityEngine.Vector3(-offsetX - platformCorrectionFactorX, -offsetY + platformCorrectionFactorX, 0);
        BottomCenter.transform.localPosition = new UnityEngine.Vector3(0, -offsetY, 0);
        BottomRight.transform.localPosition = new UnityEngine.Vector3(offsetX - platformCorrectionFactorX, -offsetY + platformCorrectionFactorX, 0);
        BottomCenter.dimensions = new UnityEngine.Vector2(Width * UnitWidth, cornerHeight);
    }

    public UnityEngine.Vector2 Size
    {
        get
        {
            // Inner area only, excluding corners; BaseTooltip.ShowTooltip halves it for its
            // offsets.
            return new UnityEngine.Vector2(Width * UnitWidth, Height * UnitHeight);
        }
    }
}
