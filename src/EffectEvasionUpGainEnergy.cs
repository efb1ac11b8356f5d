using UnityEngine;

/// <summary>
/// Also gives owner energy when an attack on the owner misses.
/// </summary>
public class EffectEvasionUpGainEnergy : EffectEvasionUp
{

	public EffectEvasionUpGainEnergy() : base() { }

	protected EffectEvasionUpGainEnergy( EffectEvasionUpGainEnergy other ) : base( other ) { }

	public override void OnNoHealthChange( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// The attack missed us so give us energy.
		if ( data.Type == Hero.HealthModifierType.Miss )
		{
			int energyGain = (int)spellData.GetParam( CharacterDataManager.SpellParam.energy );

			// Gain energy for evasion
			data.CastSpell.ResultEnergyChange( spellTarget, data.Target, energyGain, false );

			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectEvasionUpGainEnergy( this );
	}
}
