using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A notice that floats up over its object and fades away.
/// </summary>
public class FloatNotice : BanditsBehaviour
{
    public float FloatDistance = 20f;
    public float Duration = 1.5f;

    private Vector3 startPosition;
    private bool started;

    public void StartEffect()
    {
        if (!started)
        {
            startPosition = transform.localPosition;
            started = true;
        }

        HOTween.Kill(transform);
        gameObject.SetActive(true);
        transform.localPosition = startPosition;
        GeneralUtils.SetAlpha(gameObject, 1f, true);

        HOTween.To(transform, Duration, new TweenParms().Prop("localPosition", startPosition + new Vector3(0f, FloatDistance, 0f)).Ease(EaseType.EaseOutQuad));
        GeneralUtils.TweenAlpha(gameObject, 0f, Duration, true, new TweenParms().Delay(Duration * 0.5f).OnComplete(HandleEffectComplete));
    }

    private void HandleEffectComplete()
    {
        gameObject.SetActive(false);
        transform.localPosition = startPosition;
    }
}
