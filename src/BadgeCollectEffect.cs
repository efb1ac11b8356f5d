using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

/// <summary>
/// The badges won by a PvP streak flying into the badge counter, one a step of the streak.
/// </summary>
public class BadgeCollectEffect : BanditsBehaviour
{
    public delegate void BadgeCollectEffectDelegate();

    public event BadgeCollectEffectDelegate OnEffectComplete;

    public List<GameObject> Badges = new List<GameObject>();
    public Transform Target;
    public float Duration = 0.6f;

    private int remaining;

    public void StartEffect(int streak)
    {
        remaining = Mathf.Clamp(streak, 1, Mathf.Max(1, Badges.Count));

        if (Badges.Count == 0)
        {
            Complete();
            return;
        }

        for (int i = 0; i < remaining; i++)
        {
            GameObject badge = Badges[i];
            badge.SetActive(true);
            Vector3 end = (Target != null) ? Target.position : badge.transform.position;
            HOTween.To(badge.transform, Duration, new TweenParms().Prop("position", end).Delay(i * 0.2f).OnComplete(HandleBadgeArrived));
        }
    }

    private void HandleBadgeArrived()
    {
        remaining--;
        if (remaining <= 0)
        {
            Complete();
        }
    }

    private void Complete()
    {
        if (OnEffectComplete != null)
        {
            OnEffectComplete();
        }
    }
}
