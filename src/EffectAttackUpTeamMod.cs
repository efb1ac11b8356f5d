using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks Attack Up buffs given to allies and removes an ally's buff when that ally is KO'd.
/// </summary>
public class EffectAttackUpTeamMod : BaseEffect
{
	/// <summary>
	/// Key is the character being boosted.
	/// </summary>
	public Dictionary<Hero, EffectAttackUp> BuffsFromAlly;


	public EffectAttackUpTeamMod() : base() { }

	protected EffectAttackUpTeamMod( EffectAttackUpTeamMod other ) : base( other ) { }

	public override void OnAllyTakenDirectDamage( Hero.HealthModifierData modData )
	{
		OnDamage( modData );
	}

	public override void OnAllyTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		OnDamage( modData );
	}

	private void OnDamage( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		if ( modData.Target.CurrentHealth <= 0 )
		{
			if ( BuffsFromAlly != null && BuffsFromAlly.ContainsKey( modData.Target ) == true )
			{
				// Remove buff when ally is KO'd
				modData.CastSpell.ResultRemoveEffect( BuffsFromAlly[ modData.Target ] );

				BuffsFromAlly.Remove( modData.Target );

				DecrementCharge( modData.CastSpell );
			}
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectAttackUpTeamMod( this );
	}
}
