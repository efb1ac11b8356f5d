using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A hero's health bar in a duel: it runs to the health it is given and tells when it gets there.
/// </summary>
public class HealthBar : BanditsBehaviour
{
    public delegate void HealthBarDelegate();

    public event HealthBarDelegate OnHealthBarComplete;

    public tk2dClippedSprite Bar;
    public TMPro.TextMeshPro Label;
    public float Duration = 0.5f;

    public float CurrentFill { get; set; }

    public void SetTargetHealth(int health, int maxHealth, bool animate)
    {
        float fill = maxHealth > 0 ? Mathf.Clamp01((float)health / maxHealth) : 0f;

        if (Label != null)
        {
            Label.text = health.ToString();
        }

        HOTween.Kill(this);
        if (animate)
        {
            HOTween.To(this, Duration, new TweenParms().Prop("CurrentFill", fill).OnUpdate(Refresh).OnComplete(Complete));
        }
        else
        {
            CurrentFill = fill;
            Refresh();
            Complete();
        }
    }

    private void Refresh()
    {
        if (Bar != null)
        {
            Bar.clipTopRight = new Vector2(CurrentFill, 1f);
        }
    }

    private void Complete()
    {
        if (OnHealthBarComplete != null)
        {
            OnHealthBarComplete();
        }
    }
}
