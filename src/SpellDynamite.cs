/*
 * Runs a dynamite throw spell in three stages. Cast starts the caster's throw animation with the
 * stick in hand. That animation's "start" event spawns an explosion effect at the hand bone and
 * tweens it linearly toward the opposing team's position. The effect's own "hit" event then plays
 * every target, the explosion sound and the status queue. currentTotalEventCount is raised by one
 * only when there are targets, so EventComplete has a third call to wait for. UpdateSpeed retimes
 * the flight while it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using S13Audio;
using Holoville.HOTween;

public class SpellDynamite : SpellBase 
{
    /// <summary>
    /// Flight time in seconds before scaling by DuelManager.TimeModifier.
    /// </summary>
    private const float baseTime = 1f;

    private SkeletonAnimation dynamite;
    /// <summary>
    /// Holds the running flight tween for UpdateSpeed. It is cleared by the first event from the
    /// effect.
    /// </summary>
    private TweenInfo dynamiteInfo;
    
    public SpellDynamite()
        : base() 
    {
        this.Type = SpellType.Dynamite;

        // The two events are the throw animation finishing and its "start" event.
        this.totalEventCount = 2;
    }

    // Action Functions
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {       
        this.targetAnimation = "hit";
        
        base.Select(caster, target, data);
    }
    
    public override void Cast()
    {
        this.spellCaster.AddAnimationComplete(this.OnAnimationComplete);
        this.spellCaster.AddAnimationEvent(this.OnThrowComplete);
        
        this.spellCaster.ChangeAnimation("throw");
        this.spellCaster.ChangeCharacterAttachment("handheld", "dynamiteIndividual");
        
        AudioManager.Instance.PlayAudioDelayed("sfx_anim_throw", 0.3f);
        
        base.Cast();
    }

    public override void UpdateSpeed()
    {
        if (this.dynamiteInfo != null)
        {
            // perc is the share of flight left. For example, 0.25 elapsed of 1.0 gives 0.75, so
            // the new tween lasts 0.75 × TimeModifier and runs from the current position to the
            // same destination.
            float perc = 1f - this.dynamiteInfo.tweener.elapsed / this.dynamiteInfo.tweener.duration;

            if (perc > 0)
            {
                this.dynamiteInfo.tweener.Kill();
                this.dynamiteInfo.tweener = HOTween.To(this.dynamiteInfo.transform, SpellDynamite.baseTime * DuelManager.TimeModifier * perc, this.dynamiteInfo.param);
            }
        }

        base.UpdateSpeed();
    }
    
    private void OnAnimationComplete(AnimationState state, int trackIndex, int loopCount)
    {
        this.spellCaster.RemoveAnimationComplete(this.OnAnimationComplete);
        
        this.EventComplete();
    }
    
    private void OnThrowComplete(AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals("start"))
        {
            this.spellCaster.ChangeCharacterAttachment("handheld", "blank");

            // With no targets, no dynamite is thrown and only this event completes.
            List<Hero> heroes = new List<Hero>(this.results.Keys);

            if (heroes.Count > 0)
            {
                EffectInfo dynInfo = new EffectInfo(this.spellCaster, "dynamiteExplode", "buff", string.Empty);
                this.dynamite = this.CreateEffect(dynInfo, true);
                
                Bone handBone = this.spellCaster.CharacterAnimation.CurrentAnimation.skeleton.FindSlot("handheld").Bone;
                    
                this.dynamite.transform.localPosition = this.spellCaster.transform.position + new Vector3(handBone.WorldX, handBone.WorldY, -520f);

                Vector3 dest = Vector3.zero;
                if (this.spellCaster.CurrentTeam.Position == TeamPosition.Opponent)
                {
                    dest = DuelManager.MainTeamPosition;
                }
                else
                {
                    dest = DuelManager.OpponentTeamPosition;
                }
                
                TweenParms param = new TweenParms().AutoKill(true).Prop("localPosition", dest).Ease(EaseType.Linear);
                
                Tweener tweener = HOTween.To(this.dynamite.transform, SpellDynamite.baseTime * DuelManager.TimeModifier, param);

                this.dynamiteInfo = new TweenInfo(tweener, param, this.dynamite.transform);
                
                // The effect's "hit" animation event, not the tween finishing, triggers the
                // explosion.
                this.dynamite.state.Event += this.OnDynamiteHit;
                
                this.currentTotalEventCount++;
            }
            
            this.spellCaster.RemoveAnimationEvent(this.OnThrowComplete);
            
            this.EventComplete();
        }
    }
    
    private void OnDynamiteHit(AnimationState state, int trackIndex, Spine.Event e)
    {
        // This runs for any effect event, not only "hit", so retiming stops at the first one.
        this.dynamiteInfo = null;

        if (e.Data.Name.Equals("hit"))
        {
            foreach (var data in this.results)
            {
                this.PlayTarget(data.Key);
            }

            AudioManager.Instance.PlayAudio("sfx_dynamite_explode");
            
            this.PlayStatusQueue();
            
            // Unsubscribing keeps a repeated "hit" from replaying the targets or completing
            // another event.
            this.dynamite.state.Event -= this.OnDynamiteHit;
            
            this.EventComplete();
        }
    }
}
