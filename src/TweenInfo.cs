/*
 * Bundles a HOTween tweener with the parameters and transform it was built with; only tweener can
 * be set from outside.
 */
using Holoville.HOTween;
using UnityEngine;

public class TweenInfo
{
    public Tweener tweener;

    public TweenInfo(Tweener _tweener, TweenParms _param, Transform _transform)
    {
        tweener = _tweener;
        param = _param;
        transform = _transform;
    }

    public TweenParms param { get; private set; }
    public Transform transform { get; private set; }
}
