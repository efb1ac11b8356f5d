using UnityEngine;

/// <summary>
/// Applies healReceiveDown to victim when owner crits.
/// </summary>
public class EffectHealReceiveDownOnCritical : BaseEffect
{

	public EffectHealReceiveDownOnCritical() : base() { }

	protected EffectHealReceiveDownOnCritical( EffectHealReceiveDownOnCritical other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// Any checks that care about what happened then applies an effect
		if ( data.Type == Hero.HealthModifierType.Critical )
		{
			// Apply heal debuff
			data.CastSpell.ResultAddDebuff( spellTarget, data.Target, new EffectHealReceiveDown(), spellData, false,
				FxManager.FxData.NAME_DEBUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_DEBUF, true );
			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectHealReceiveDownOnCritical( this );
	}
}
