using UnityEngine;

/// <summary>
/// Doom deals the caster's final DoT damage once, on a tick where CurrentTick has reached
/// TotalDuration. It hits only if the target is still alive, and adds a purge effect with its
/// sound.
/// </summary>
public class EffectDoom : BaseEffect 
{
	public EffectDoom()
	{
		targetAnimation = "hit";
		Icon = "statusDoom";
		Statuses.Add(Status.Doom);
	}
	
	protected EffectDoom(EffectDoom other) : base(other) {}

	public override void Tick()
	{
		base.Tick();
		
		//30 08 2015 Dead targets don't incur cumulative dot.
		//Do damage
		if (CurrentTick >= TotalDuration && spellTarget.CurrentHealth > 0)
		{
			var doTData = spellCaster.GetFinalDoT(this, spellTarget);
            ResultHealthChange(spellTarget, doTData, true);
			AddDamageEffect(spellTarget, "purge", "sfx_purge-spell-09");
		}
	}
	
	public override BaseCastable Clone()
	{
		return new EffectDoom(this);
	}
}
