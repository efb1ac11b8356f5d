using UnityEngine;

/// <summary>
/// Owner gains energy when attacking stunned heroes.
/// </summary>
public class EffectEnergyOnAttackStun : BaseEffect
{

	public EffectEnergyOnAttackStun() : base() { }

	protected EffectEnergyOnAttackStun( EffectEnergyOnAttackStun other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// Check that enemy is stunned and we didn't miss
		if ( data.Target.IsStun() && data.Type != Hero.HealthModifierType.Miss )
		{
			// Gain energy
			int energyGain = (int)spellData.GetParam( CharacterDataManager.SpellParam.energy );
			data.CastSpell.ResultEnergyChange( spellTarget, data.Target, energyGain, false );

			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectEnergyOnAttackStun( this );
	}
}
