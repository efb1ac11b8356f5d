/*
 * Applies a Speed Up buff to the owner whenever one of its own attacks completes as a critical.
 * The attacking spell records the result, and one charge is spent per trigger.
 */
using UnityEngine;

/// <summary>
/// Applies Speed up buff when owner attacks critically.
/// </summary>
public class EffectSpeedUpOnCritical : BaseEffect
{

	public EffectSpeedUpOnCritical() : base() { }

	protected EffectSpeedUpOnCritical( EffectSpeedUpOnCritical other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		if ( data.Type == Hero.HealthModifierType.Critical )
		{
			// The owner is both caster and recipient, so the damaged target in data plays no part.
			data.CastSpell.ResultAddBuff( spellTarget, spellTarget, new EffectSpeedUp(), spellData, false,
				FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_BUFF );

			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectSpeedUpOnCritical( this );
	}
}
