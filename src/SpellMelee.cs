/*
 * Plays a melee attack in which the caster runs to the target, strikes and runs back: HOTween
 * moves the transform while Spine animation events drive each phase. Select picks the hit target
 * and particles, and Cast hooks the animation callbacks and starts the melee animation. The first
 * "start" event tweens the caster forward, a later "start" tweens it back to the saved position,
 * and "hit" plays the target reactions. EventComplete is called from animation completion and from
 * the end of the return move, matching totalEventCount of 2.
 */
using Holoville.HOTween;
using UnityEngine;

public class SpellMelee : SpellBase
{
    private const float baseTime = 0.5f;
    /// <summary>
    /// Stored so UpdateSpeed can rebuild the running forward tween; it is cleared once the return
    /// begins.
    /// </summary>
    private TweenInfo forwardInfo;
    private TweenInfo backwardInfo;
    /// <summary>
    /// Caster position captured at the first "start" event, used as the end of the return tween.
    /// </summary>
    private Vector3 basePosition;
    /// <summary>
    /// Tells the forward run (false) from the return run (true) on "start" events.
    /// </summary>
    private bool firstStart;

    public SpellMelee()
    {
        Type = SpellType.Melee;
        totalEventCount = 2;
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        targetAnimation = "hit";

        // Particles go only to spell targets whose health changes; the target becomes the last
        // unprotected spell target in the results, or stays as passed if there is none.
        foreach (var result in results)
        {
            if (IsSpellTarget(result.Key) && HasHealthChange(result.Key))
            {
                AddHitParticle(result.Key);
            }
            if (IsSpellTarget(result.Key) && !IsProtected(result.Key))
            {
                target = result.Key;
            }
        }

        base.Select(caster, target, data);
    }

    public override void Cast()
    {
        spellCaster.AddAnimationComplete(OnAnimationComplete);
        spellCaster.AddAnimationEvent(OnEventComplete);
        spellCaster.ChangeAnimation(spellData.IsBasic ? "melee" : "meleeStrong");
        if (!spellData.IsBasic)
        {
            S13Audio.AudioManager.Instance.PlayAudio("sfx_melee-spell-03");
        }
        base.Cast();
    }

    public override void UpdateSpeed()
    {
        if (forwardInfo != null)
        {
            // Fraction still to run: 0.2 elapsed of 0.5 gives 0.6, so the rebuilt tween lasts 0.5
            // × TimeModifier × 0.6 from the current position.
            var time = 1 - forwardInfo.tweener.elapsed/forwardInfo.tweener.duration;
            // A finished tween (fraction 0 or less) is left alone.
            if (time > 0)
            {
                forwardInfo.tweener.Kill();
                forwardInfo.tweener = HOTween.To(forwardInfo.transform, 0.5f*DuelManager.TimeModifier*time, forwardInfo.param);
            }
        }

        if (backwardInfo != null)
        {
            var time = 1 - backwardInfo.tweener.elapsed / backwardInfo.tweener.duration;
            if (time > 0)
            {
                backwardInfo.tweener.Kill();
                backwardInfo.tweener = HOTween.To(backwardInfo.transform, 0.5f * DuelManager.TimeModifier * time, backwardInfo.param);
            }
        }
        base.UpdateSpeed();
    }

    void OnEventComplete(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("start"))
        {
            if (!firstStart)
            {
                firstStart = true;
                basePosition = spellCaster.transform.position;
                Vector3 spellOffset = spellCaster.MeleeHitOffset;
                // Ends at the target plus MeleeHitOffset in x and y, keeping the caster's own z.
                var tpars = new TweenParms().AutoKill(true).Prop("position", new Vector3(spellTarget.transform.position.x + spellOffset.x, spellTarget.transform.position.y + spellOffset.y, spellCaster.transform.position.z));
                var tween = HOTween.To(spellCaster.transform, 0.5f*DuelManager.TimeModifier, tpars);
                forwardInfo = new TweenInfo(tween, tpars, spellCaster.transform);
                S13Audio.AudioManager.Instance.PlayAudio("sfx_anim_melee_run");
            }
            else
            {
                // Clearing forwardInfo stops UpdateSpeed from rebuilding the killed tween.
                forwardInfo = null;
                HOTween.Kill(spellCaster.transform);
                
                var pars = new TweenParms().Prop("position", basePosition).AutoKill(true).OnComplete(OnMoveComplete);
                var mytween = HOTween.To(spellCaster.transform, 0.5f*DuelManager.TimeModifier, pars);
                backwardInfo = new TweenInfo(mytween, pars, spellCaster.transform);
                // Faces the caster the opposite way while it returns; OnMoveComplete turns it
                // back.
                if (spellCaster.CurrentTeam.Position == TeamPosition.Left)
                {
                    spellCaster.FaceDirection(Actor.Direction.Left);
                }
                else
                {
                    spellCaster.FaceDirection(Actor.Direction.Right);
                }
            }
        }
        else if (e.Data.Name.Equals("hit"))
        {
            S13Audio.AudioManager.Instance.PlayAudio("sfx_melee_impact");
            S13Audio.AudioManager.Instance.PlayAudio("sfx_anim_hit");
            // The "hit" event is what starts the target reactions.
            OnMeleeComplete();
        }
    }

    void OnMoveComplete()
    {
        backwardInfo = null;
        HOTween.Kill(spellCaster.transform);
        if (spellCaster.CurrentTeam.Position == TeamPosition.Left)
        {
            spellCaster.FaceDirection(Actor.Direction.Right);
        }
        else
        {
            spellCaster.FaceDirection(Actor.Direction.Left);
        }
        // One of the two completion events the spell waits for.
        EventComplete();
    }

    private void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        EventComplete();
    }

    protected virtual void OnMeleeComplete()
    {
        // Plays each spell target's reaction, then the queued status changes; subclasses may
        // override.
        foreach (var result in results)
        {
            if (IsSpellTarget(result.Key))
            {
                PlayTarget(result.Key);
            }
        }
        PlayStatusQueue();
    }

    protected override void SpellComplete()
    {
        // Unhooks both callbacks so they no longer fire into this spell after it completes.
        spellCaster.RemoveAnimationComplete(OnAnimationComplete);
        spellCaster.RemoveAnimationEvent(OnEventComplete);
        base.SpellComplete();
    }
}
