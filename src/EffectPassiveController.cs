using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// When owner is KO'd, any active effects stored in the list will be removed.
/// </summary>
public class EffectPassiveController : BaseEffect
{
	public List<BaseEffect> dependantEffects;


	public EffectPassiveController() : base() { }

	protected EffectPassiveController( EffectPassiveController other ) : base( other ) { }

	public override void OnTakenDirectDamage( Hero.HealthModifierData modData )
	{
		Remove( modData );
	}

	public override void OnTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		Remove( modData );
	}

	private void Remove( Hero.HealthModifierData modData )
	{
		// Are we activated?
		if ( IsActive() == false )
			return;

		if ( modData.Target.CurrentHealth <= 0 )
		{
			if ( dependantEffects != null )
			{
				foreach ( BaseEffect effect in dependantEffects )
				{
					modData.CastSpell.ResultRemoveEffect( effect );
				}
			}
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectPassiveController( this );
	}
}
