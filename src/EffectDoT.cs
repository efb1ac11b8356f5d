using UnityEngine;

/// <summary>
/// Damage over time: each Tick with no remaining delay deals the caster's final DoT damage to the
/// target. It then flags the next Cast to play the target's hit-debuff animation before the normal
/// cast.
/// </summary>
public class EffectDoT : BaseEffect 
{
    bool playCast;

	public EffectDoT()
	{
		targetAnimation = "hitDebuff";
		Icon = "statusDoT";
		Statuses.Add(Status.DoT);
	}
	
	protected EffectDoT(EffectDoT other) : base(other)
	{
	}

	public override void Tick()
	{
		//Check, if tick ==0 start the effect.
		if (DelayTick <= 0)
		{
			var doTData = spellCaster.GetFinalDoT(this, spellTarget);
			ResultHealthChange(spellTarget, doTData, true);
			playCast = true;
		}
		// The damage decision is made before base.Tick runs.
		base.Tick();
	}

    public override void Cast()
    {
        if (playCast)
        {
            playCast = false;
            PlayTarget(spellTarget);
        }
        base.Cast();
    }

	public override BaseCastable Clone()
	{
		return new EffectDoT(this);
	}
}
