using UnityEngine;

/// <summary>
/// Keeps an animation's children (a portrait's frame and shadow) placed on the animation's bounds.
/// </summary>
public class AnimationAnchor : BanditsBehaviour
{
    public SkeletonAnimation Target;
    public Vector3 Offset;

    public void Refresh()
    {
        Transform target = (Target != null) ? Target.transform : transform.parent;
        if (target != null)
        {
            transform.position = target.position + Offset;
        }
    }
}
