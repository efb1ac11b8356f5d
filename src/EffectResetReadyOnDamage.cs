using UnityEngine;

/// <summary>
/// Resets the READY gauge to a percent range.
/// </summary>
public class EffectResetReadyOnDamage : BaseEffect
{

	public EffectResetReadyOnDamage() : base() { }

	protected EffectResetReadyOnDamage( EffectResetReadyOnDamage other ) : base( other ) { }

	public override void OnTakenDirectDamage( Hero.HealthModifierData modData )
	{
		// Are we activated?
		if ( IsActive() == false )
			return;

		if ( modData.Delta <= 0 )
		{
			// Calculate reset ready value
			float resetReadyAmount = ( spellData.GetParam( CharacterDataManager.SpellParam.readyUp ) * 100 ) - spellTarget.CurrentReady;

			// Apply reset
			modData.CastSpell.ResultReadyChange( spellTarget, resetReadyAmount );

			DecrementCharge( modData.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectResetReadyOnDamage( this );
	}
}
