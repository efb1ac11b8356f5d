using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The duel panel of the acting hero (portrait, status, abilities): slides in and out of view.
/// </summary>
public class PlayerPanel : BanditsBehaviour
{
    public Vector3 ShownPosition;
    public Vector3 HiddenPosition;
    public float Duration = 0.25f;

    public bool IsShown { get; private set; }

    public void ToggleShow(bool toggle)
    {
        IsShown = toggle;

        HOTween.Kill(transform);
        HOTween.To(transform, Duration, new TweenParms().Prop("localPosition", toggle ? ShownPosition : HiddenPosition));
    }
}
