using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The icon of an effect (buff or debuff) on a hero's status bar, with its turns left.
/// </summary>
public class StatusIcon : BanditsBehaviour
{
    public delegate void StatusIconDelegate(StatusIcon icon);

    public event StatusIconDelegate OnDestroy;

    public tk2dSprite Icon;
    public TMPro.TextMeshPro Duration;
    public float Width = 20f;

    public BaseEffect BaseEffect { get; private set; }

    public void SetData(BaseEffect baseEffect)
    {
        BaseEffect = baseEffect;

        if (Icon != null && baseEffect.EffectData != null)
        {
            Icon.SetSprite(baseEffect.Icon);
        }

        UpdateDuration();
    }

    public void UpdateDuration()
    {
        if (Duration != null && BaseEffect != null)
        {
            int turns = BaseEffect.TotalDuration - BaseEffect.CurrentTick;
            Duration.text = (turns > 0) ? turns.ToString() : string.Empty;
        }
    }

    public void TweenPosition(float x)
    {
        HOTween.Kill(transform);
        HOTween.To(transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(x, transform.localPosition.y, transform.localPosition.z)));
    }

    /// <summary>
    /// Shrinks the icon away and removes it.
    /// </summary>
    public void TweenRemove()
    {
        HOTween.Kill(transform);
        HOTween.To(transform, 0.25f, new TweenParms().Prop("localScale", Vector3.zero).OnComplete(Remove));
    }

    private void Remove()
    {
        if (OnDestroy != null)
        {
            OnDestroy(this);
        }

        Destroy(gameObject);
    }
}
