/*
 * Plays castAnimation on the caster and, when it finishes, plays each spell target's result, then
 * the status queue, then EventComplete.
 */
using System;
using Spine;
using UnityEngine;

public class SpellCast : SpellBase
{
    public string castAnimation = "buffCast";

    public SpellCast()
    {
        Type = SpellType.Cast;
    }

    public override void Cast()
    {
        if (!string.IsNullOrEmpty(castAnimation))
        {
            // The handler is registered before the animation starts so its completion is not
            // missed; it is removed again in OnCastAnimationComplete.
            spellCaster.AddAnimationComplete(OnCastAnimationComplete);
            spellCaster.ChangeAnimation(castAnimation, false);
            base.Cast();
        }
        else
        {
            base.Cast();
            OnCastAnimationComplete(null, 0, 0);
        }
    }

    protected virtual void OnCastAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        foreach (var result in results)
        {
            if (IsSpellTarget(result.Key))
            {
                PlayTarget(result.Key);
            }
        }

        PlayStatusQueue();

        // The handler is unsubscribed only when castAnimation is set, since Cast registers it only
        // in that case.
        if (!string.IsNullOrEmpty(castAnimation))
        {
            spellCaster.RemoveAnimationComplete(OnCastAnimationComplete);
        }

        EventComplete();
    }
}
