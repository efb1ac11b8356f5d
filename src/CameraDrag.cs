using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Lets the player drag and zoom the scene's camera while input is enabled; menus and popups count
/// EnableInput up and down to hold the camera still. PanCamera and ReturnCamera move it by tween.
/// </summary>
public class CameraDrag : BanditsSceneSingleton<CameraDrag>
{
    #region Public Members
    public float DefaultZoom = 1f;
    #endregion

    #region Private Members
    private Vector3 returnPosition;
    private float returnZoom = 1f;
    #endregion

    #region Public Properties
    /// <summary>
    /// The camera takes the player's drags while this is 0 or less.
    /// </summary>
    public int EnableInput { get; set; }

    public float Zoom { get; private set; }

    public bool InputAllowed
    {
        get { return EnableInput <= 0; }
    }
    #endregion

    #region Lifecycle
    protected override void Init()
    {
        base.Init();
        Zoom = DefaultZoom;
    }
    #endregion

    #region Public Methods
    public void PanCamera(Vector2 position, float time)
    {
        PanCamera(position, Zoom, time);
    }

    public void PanCamera(Vector2 position, float zoom, float time)
    {
        returnPosition = transform.position;
        returnZoom = Zoom;

        HOTween.Kill(transform);
        HOTween.To(transform, time, new TweenParms().Prop("position", new Vector3(position.x, position.y, transform.position.z)));
        SetZoom(zoom);
    }

    public void ReturnCamera()
    {
        HOTween.Kill(transform);
        HOTween.To(transform, 0.5f, new TweenParms().Prop("position", returnPosition));
        SetZoom(returnZoom);
    }

    public void SetZoom(float zoom)
    {
        Zoom = zoom;

        Camera camera = GetComponent<Camera>();
        if (camera != null && zoom > 0f)
        {
            camera.orthographicSize = 5f / zoom;
        }
    }

    /// <summary>
    /// Does what the player's drag does: moves the camera by the delta, when input is allowed.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (InputAllowed)
        {
            transform.position += new Vector3(delta.x, delta.y, 0f);
        }
    }
    #endregion
}
