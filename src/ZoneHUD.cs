/*
 * Slides three top HUD panels on and off screen. Init parks each panel at its own offscreen
 * offset. ToggleShow tweens all three over half a second, either to the shared show position or
 * back to those offsets. Positions are local, so each offset is relative to the panel's parent.
 */
using UnityEngine;
using Holoville.HOTween;
using S13Audio;

public class ZoneHUD : BanditsSceneSingleton<ZoneHUD>
{
    public GameObject TopLeft;
    public GameObject TopCenter;
    public GameObject TopRight;

    /// <summary>
    /// All panels share the zero local position when shown. Left and right hide 140 units sideways,
    /// and center hides 40 units along y.
    /// </summary>
    static readonly Vector3 ShowPosition = new Vector3(0.0f, 0.0f, 0.0f);
    static readonly Vector3 HidePositionLeft = new Vector3(-140.0f, 0.0f, 0.0f);
    static readonly Vector3 HidePositionCenter = new Vector3(0.0f, 40.0f, 0.0f);
    static readonly Vector3 HidePositionRight = new Vector3(140.0f, 0.0f, 0.0f);

    protected override void Init()
    {
        base.Init();
        TopLeft.transform.localPosition = HidePositionLeft;
        TopCenter.transform.localPosition = HidePositionCenter;
        TopRight.transform.localPosition = HidePositionRight;
    }

    public void ToggleShow(bool toggle)
    {
        // Each tween starts from the panel's current position, so a reversal mid-slide still ends
        // at the requested target.
        if (toggle)
        {
            HOTween.To(TopLeft.transform, 0.5f,
                new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", ShowPosition));

            HOTween.To(TopCenter.transform, 0.5f,
                new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", ShowPosition));

            HOTween.To(TopRight.transform, 0.5f,
                new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", ShowPosition));
        }
        else
        {
            HOTween.To(TopLeft.transform, 0.5f,
                new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", HidePositionLeft));

            HOTween.To(TopCenter.transform, 0.5f,
                new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", HidePositionCenter));

            HOTween.To(TopRight.transform, 0.5f,
                new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", HidePositionRight));
        }
    }
}
