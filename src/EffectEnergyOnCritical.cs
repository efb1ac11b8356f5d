/*
 * Gives the owner energy from the spell's energy param whenever one of its attacks completes as a
 * critical. This applies to any spell, basic or not, with no chance roll, and one charge is spent
 * per grant.
 */
using UnityEngine;

/// <summary>
/// Gives the owner energy on any critical attack.
/// </summary>
public class EffectEnergyOnCritical : BaseEffect
{

	public EffectEnergyOnCritical() : base() { }

	protected EffectEnergyOnCritical( EffectEnergyOnCritical other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// Normal hits and misses fall through without granting energy or spending a charge.
		if ( data.Type == Hero.HealthModifierType.Critical )
		{
			// Gain energy
			int energyGain = (int)spellData.GetParam( CharacterDataManager.SpellParam.energy );
			data.CastSpell.ResultEnergyChange( spellTarget, data.Target, energyGain, false );

			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectEnergyOnCritical( this );
	}
}
