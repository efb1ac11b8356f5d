/*
 * Gives the owner a passive Attack Up each time an ally's health drops to zero or below from
 * direct or over-time damage, spending one charge per grant. Both ally hooks share one handler.
 */
using UnityEngine;

/// <summary>
/// When ally is killed, owner receives a permanent Attack buff.
/// </summary>
public class EffectAttackUpOnAllyKO : BaseEffect
{

	public EffectAttackUpOnAllyKO() : base() { }

	protected EffectAttackUpOnAllyKO(EffectAttackUpOnAllyKO other) : base(other) { }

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
		// Are we activated?
		if ( IsActive() == false )
			return;

		// Uses <= 0 so overkill damage that drives health negative still counts as a KO.
		if ( modData.Target.CurrentHealth <= 0 )
		{
			// Added as a passive rather than a timed buff, and a fresh EffectAttackUp instance is
			// created for each KO.
			modData.CastSpell.ResultAddPassive( spellTarget, spellTarget, new EffectAttackUp(), spellData, false );

			DecrementCharge( modData.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectAttackUpOnAllyKO( this );
	}
}
