using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Fades the whole screen to and from a colour; OnFadeComplete tells when a fade is done.
/// </summary>
public class CameraFade : BanditsSingleton<CameraFade>
{
    #region Public Delegates
    public delegate void CameraFadeDelegate();
    #endregion

    #region Public Events
    public event CameraFadeDelegate OnFadeComplete;
    #endregion

    #region Public Properties
    public Color FadeColor { get; set; }

    public bool IsFading { get; private set; }
    #endregion

    #region Public Methods
    /// <summary>
    /// Fades to the colour over the duration; from an opaque screen of that colour when fromOpaque is set.
    /// </summary>
    public void StartFade(Color color, float duration, bool fromOpaque)
    {
        HOTween.Kill(this);

        if (fromOpaque)
        {
            FadeColor = new Color(color.r, color.g, color.b, 1f);
        }

        IsFading = true;
        HOTween.To(this, duration, new TweenParms().Prop("FadeColor", color).Ease(EaseType.Linear).OnComplete(FadeComplete));
    }

    public void SetFade(Color color)
    {
        HOTween.Kill(this);
        IsFading = false;
        FadeColor = color;
    }

    public void StopFade()
    {
        HOTween.Kill(this);
        IsFading = false;
    }
    #endregion

    #region Private Methods
    private void FadeComplete()
    {
        IsFading = false;

        if (OnFadeComplete != null)
        {
            OnFadeComplete();
        }
    }
    #endregion
}
