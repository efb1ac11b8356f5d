/*
 * Works like the energy-on-basic effect with the hit test inverted: a basic attack by the owner
 * that misses grants energy if the chance roll passes. Each grant spends one charge.
 */
using UnityEngine;

/// <summary>
/// Gives the owner energy on any missed basic attack.
/// </summary>
public class EffectEnergyOnBasicMiss : BaseEffect
{

	public EffectEnergyOnBasicMiss() : base() { }

	protected EffectEnergyOnBasicMiss( EffectEnergyOnBasicMiss other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// Only the Miss type qualifies, so normal hits and criticals do nothing. The chance roll
		// runs first for every completed attack.
		if ( GeneralUtils.IsInRandomRange( 0f, 1f, spellData.GetParam( CharacterDataManager.SpellParam.chance ) ) &&
		     data.CastSpell.spellData.IsBasic == true &&
		     data.Type == Hero.HealthModifierType.Miss )
		{
			// Gain energy from my miss!
			int energyGain = (int)spellData.GetParam( CharacterDataManager.SpellParam.energy );
			// The float param is cast to int, so fractional energy is dropped.
			data.CastSpell.ResultEnergyChange( spellTarget, data.Target, energyGain, false );

			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectEnergyOnBasicMiss( this );
	}
}
