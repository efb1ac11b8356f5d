/*
 * Grants the owner energy when one of its basic attacks lands, after a random roll against the
 * spell's chance param. Each grant spends one charge.
 */
using UnityEngine;

/// <summary>
/// Gives the owner energy on any successful basic attack.
/// </summary>
public class EffectEnergyOnBasic : BaseEffect
{

	public EffectEnergyOnBasic() : base() { }

	protected EffectEnergyOnBasic( EffectEnergyOnBasic other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// The chance roll is evaluated first, so it runs for every completed attack, including
		// non-basic ones and misses, before the basic and miss tests.
		if ( GeneralUtils.IsInRandomRange( 0f, 1f, spellData.GetParam( CharacterDataManager.SpellParam.chance ) ) == true &&
		     data.CastSpell.spellData.IsBasic == true &&
		     data.Type != Hero.HealthModifierType.Miss )
		{
			// Gain energy
			int energyGain = (int)spellData.GetParam( CharacterDataManager.SpellParam.energy );
			// The energy param is cast to int, so 12.7 becomes 12.
			data.CastSpell.ResultEnergyChange( spellTarget, data.Target, energyGain, false );

			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectEnergyOnBasic( this );
	}
}
