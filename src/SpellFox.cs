/*
 * Animates a tamer sending a fox at the target. The caster's foxToss animation reveals the fox at
 * its 'start' event and tweens it to the target. The fox's 'hit' event plays the target reaction
 * and status queue. When the fox's toss animation ends, the fox runs back to where it started and
 * is hidden. EventComplete is called on the caster's animation end, the toss end and the return
 * tween end, matching totalEventCount. UpdateSpeed restarts the live tweens and syncs the fox's
 * timeScale.
 */
using UnityEngine;
using Spine;
using Holoville.HOTween;
using S13Audio;

public class SpellFox : SpellBase 
{
    /// <summary>
    /// Toss and return durations in seconds, scaled by DuelManager.TimeModifier when tweens are
    /// built.
    /// </summary>
    private const float foxTossInterval = 0.7f;
    private const float foxReturnInterval = 1f;
    
    /// <summary>
    /// Live outbound tween, kept so UpdateSpeed can restart it; cleared when the toss animation
    /// ends.
    /// </summary>
    private TweenInfo forwardInfo;
    private TweenInfo backwardInfo;
    
    /// <summary>
    /// The fox's world position taken at the 'start' event; the return tween moves it back there.
    /// </summary>
    private Vector3 basePosition;
    
    /// <summary>
    /// An existing Actor found under the caster; it is shown and hidden, not created.
    /// </summary>
    private Actor Fox;
    
    public SpellFox() : base() 
    {
        this.Type = SpellType.Fox;

        // One EventComplete each from the caster's animation end, the fox toss end and the return
        // tween end.
        this.totalEventCount = 3;
    }

    public override void Cast() 
    {
        // These handlers go on the caster's current animation state and are removed in
        // SpellComplete.
        spellCaster.CharacterAnimation.CurrentAnimation.state.Complete += OnTamerAnimationComplete;
        spellCaster.CharacterAnimation.CurrentAnimation.state.Event += OnTamerEventComplete;

        // The fox must exist as an Actor under the caster's Container child.
        this.Fox = this.spellCaster.transform.FindChild("Container").GetComponentInChildren<Actor>();
        this.Fox.ActorType = Actor.Type.Character;
        this.Fox.FaceDirection(spellCaster.CurrentDirection);
        // Skin and facing follow the caster, and the fox stays hidden until the 'start' event.
        this.Fox.CharacterAnimation.ChangeSkin(spellCaster.HeroData.Skin);

        this.Fox.CharacterAnimation.CurrentAnimation.GetComponent<Renderer>().enabled = false;
        
        spellCaster.ChangeAnimation("foxToss");

        AudioManager.Instance.PlayAudio("sfx_sicem-spell-05");
        
        base.Cast();
    }
    
    public override void UpdateSpeed()
    {
        if (this.forwardInfo != null)
        {
            // Same remaining-fraction rebuild as the dynamite: with 0.35 s elapsed of a 0.7 s
            // toss, perc is 0.5, giving 0.7 × TimeModifier × 0.5 seconds.
            float perc = 1f - this.forwardInfo.tweener.elapsed / this.forwardInfo.tweener.duration;

            if (perc > 0)
            {
                this.forwardInfo.tweener.Kill();
                this.forwardInfo.tweener = HOTween.To(this.forwardInfo.transform, SpellFox.foxTossInterval * DuelManager.TimeModifier * perc, this.forwardInfo.param);
            }
        }
        
        if (this.backwardInfo != null)
        {
            float perc = 1f - this.backwardInfo.tweener.elapsed / this.backwardInfo.tweener.duration;

            if (perc > 0)
            {
                this.backwardInfo.tweener.Kill();
                this.backwardInfo.tweener = HOTween.To(this.backwardInfo.transform, SpellFox.foxReturnInterval * DuelManager.TimeModifier * perc, this.backwardInfo.param);
            }
        }
        
        if (this.Fox != null)
        {
            // Keeps the fox's Spine playback in step with the duel speed.
            this.Fox.CharacterAnimation.CurrentAnimation.timeScale = BanditsSingleton<DuelManager>.Instance.DuelSpeedScale;
        }

        base.UpdateSpeed();
    }

    private void OnTamerEventComplete(AnimationState state, int trackIndex, Spine.Event e) 
    {
        if (e.Data.Name.Equals("start"))
        {
            // The base position is stored in world space before z is set locally to -0.1.
            this.basePosition = Fox.transform.position;
            Fox.transform.SetLocalZ(-0.1f);

            this.Fox.CharacterAnimation.CurrentAnimation.GetComponent<Renderer>().enabled = true;
            this.Fox.CharacterAnimation.CurrentAnimation.state.Complete += this.OnFoxTossComplete;
            this.Fox.CharacterAnimation.CurrentAnimation.state.Event += this.OnFoxEventComplete;
            this.Fox.CharacterAnimation.CurrentAnimation.timeScale = BanditsSingleton<DuelManager>.Instance.DuelSpeedScale;

            // Adept-tier casters use foxToss2; all other tiers use foxToss.
            if (this.spellCaster.HeroData.Tier == CharacterDataManager.Tier.Adept)
            {
                this.Fox.ChangeAnimation("foxToss2");
            }
            else
            {
                this.Fox.ChangeAnimation("foxToss");
            }
            
            Vector3 hitOffset = this.spellCaster.MeleeHitOffset;
            
            // The destination is the target's x and y plus the caster's MeleeHitOffset, keeping
            // the caster's z.
            TweenParms param = new TweenParms().AutoKill(true).Prop("position", new Vector3(this.spellTarget.transform.position.x + hitOffset.x, this.spellTarget.transform.position.y + hitOffset.y, this.spellCaster.transform.position.z));
            Tweener tweener = HOTween.To(this.Fox.transform, SpellFox.foxTossInterval * DuelManager.TimeModifier, param);

            this.forwardInfo = new TweenInfo(tweener, param, this.Fox.transform);
            
            AudioManager.Instance.PlayAudio("sfx_anim_melee_run");
        }
    }
    
    private void OnTamerAnimationComplete(AnimationState state, int trackIndex, int loopCount) 
    {
        this.EventComplete();
    }

    private void OnFoxEventComplete(AnimationState state, int trackIndex, Spine.Event e) 
    {
        // Only 'hit' lands the attack, through the virtual OnMeleeComplete that subclasses may
        // override.
        if (e.Data.Name.Equals("hit")) 
        {
            AudioManager.Instance.PlayAudio("sfx_melee_impact");
            AudioManager.Instance.PlayAudio("sfx_anim_hit");

            this.OnMeleeComplete();
        }
    }

    private void OnFoxTossComplete(AnimationState state, int trackIndex, int loopCount) 
    {
        // Any tween still on the fox is killed before the return tween starts, so the two never
        // overlap.
        this.forwardInfo = null;
        HOTween.Kill(this.Fox.transform);

        this.Fox.CharacterAnimation.CurrentAnimation.state.Event -= this.OnFoxEventComplete;
        this.Fox.CharacterAnimation.CurrentAnimation.state.Complete -= this.OnFoxTossComplete;
        this.Fox.CharacterAnimation.CurrentAnimation.timeScale = BanditsSingleton<DuelManager>.Instance.DuelSpeedScale;
        // The fox plays 'run' while the return tween moves it to basePosition and then calls
        // OnFoxReturnComplete.
        this.Fox.ChangeAnimation("run", true);

        TweenParms param = new TweenParms().Prop("position", this.basePosition).AutoKill(true).OnComplete(this.OnFoxReturnComplete);
        Tweener tweener = HOTween.To(this.Fox.transform, SpellFox.foxReturnInterval * DuelManager.TimeModifier, param);
        this.backwardInfo = new TweenInfo(tweener, param, this.Fox.transform);

        // Facing and depth follow the caster's side: Opponent faces left at z 0.1, otherwise right
        // at z -0.1.
        if (this.spellCaster.CurrentTeam.Position == TeamPosition.Opponent)
        {
            this.Fox.FaceDirection(Actor.Direction.Left);
            this.Fox.transform.SetLocalZ(0.1f);
        }
        else
        {
            this.Fox.FaceDirection(Actor.Direction.Right);
            this.Fox.transform.SetLocalZ(-0.1f);
        }
        
        this.EventComplete();
    }
    
    private void OnFoxReturnComplete() 
    {
        // Hiding the fox again marks the third completion event.
        this.Fox.CharacterAnimation.CurrentAnimation.GetComponent<Renderer>().enabled = false;
        
        this.EventComplete();
    }
    
    protected virtual void OnMeleeComplete() 
    {
        // Plays spellTarget's hit reaction, then the queued statuses.
        this.PlayTarget(this.spellTarget);
        this.PlayStatusQueue();
    }

    protected override void SpellComplete() 
    {
        // Removes the caster handlers added in Cast before base completion.
        spellCaster.CharacterAnimation.CurrentAnimation.state.Complete -= OnTamerAnimationComplete;
        spellCaster.CharacterAnimation.CurrentAnimation.state.Event -= OnTamerEventComplete;
        
        base.SpellComplete();
    }
}
