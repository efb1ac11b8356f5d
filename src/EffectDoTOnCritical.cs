using UnityEngine;

/// <summary>
/// Applies a DoT spell to victim when owner crits.
/// </summary>
public class EffectDoTOnCritical : BaseEffect
{

	public EffectDoTOnCritical() : base() { }

	protected EffectDoTOnCritical( EffectDoTOnCritical other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// Any checks that care about what happened then applies an effect
		if ( data.Type == Hero.HealthModifierType.Critical )
		{
			data.CastSpell.ResultAddDebuff( spellTarget, data.Target, new EffectDoT(), spellData, false,
				FxManager.FxData.NAME_DEBUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_DEBUF, true );
			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectDoTOnCritical( this );
	}
}
