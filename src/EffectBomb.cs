/*
 * Delayed bomb: on a tick where CurrentTick has reached TotalDuration and the target is alive, it
 * deals the caster's final DoT damage and flags a cast. The next Cast then spawns a dynamite
 * explosion animation instead of the normal cast. That animation's "hit" event plays the target
 * hit, the explosion sound and the status queue, and then finishes the event.
 */
using Spine;
using S13Audio;

public class EffectBomb : BaseEffect
{
    /// <summary>
    /// Explosion animation kept so that its event handler can be removed once it fires.
    /// </summary>
    SkeletonAnimation dynamite;
    /// <summary>
    /// Set by Tick when the damage lands; it tells Cast to play the explosion once and is cleared
    /// there.
    /// </summary>
    bool playCast;

    public EffectBomb()
    {
        targetAnimation = "hit";
        Icon = "statusDoom";
        Statuses.Add(Status.Bomb);
    }

    protected EffectBomb(EffectBomb other) : base(other)
    {
    }

    public override void Tick()
    {
        base.Tick();

        //30 08 2015 Dead targets don't incur cumulative dot.
        //Do damage
        if (CurrentTick >= TotalDuration && spellTarget.CurrentHealth > 0)
        {
            var doTData = spellCaster.GetFinalDoT(this, spellTarget);
            ResultHealthChange(spellTarget, doTData, true);
            playCast = true;
        }
    }

    public override void Cast()
    {
        if (playCast)
        {
            playCast = false;
            EffectInfo data = new EffectInfo(spellTarget, "dynamiteExplode", "buff", string.Empty);
            dynamite = CreateEffect(data, true);
            dynamite.state.Event += OnDynamiteHit;
        }
        else
        {
            // Casts without a pending explosion use the normal base cast.
            base.Cast();
        }
    }

    void OnDynamiteHit(AnimationState state, int trackIndex, Event e)
    {
        if (e.Data.Name.Equals("hit"))
        {
            PlayTarget(spellTarget);
            S13Audio.AudioManager.Instance.PlayAudio("sfx_dynamite_explode");
            PlayStatusQueue();
            // Unsubscribing before EventComplete makes the handler run at most once per explosion.
            dynamite.state.Event -= OnDynamiteHit;
            EventComplete();
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectBomb(this);
    }
}
