using UnityEngine;

/// <summary>
/// Owner receives a HoT when owner crits.
/// </summary>
public class EffectHoTOnCritical : BaseEffect
{

	public EffectHoTOnCritical() : base() { }

	protected EffectHoTOnCritical( EffectHoTOnCritical other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		// Any checks that care about what happened then applies an effect
		if ( data.Type == Hero.HealthModifierType.Critical )
		{
			data.CastSpell.ResultAddBuff( spellTarget, spellTarget, new EffectHoT(), spellData, false,
				FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_BUFF );
			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectHoTOnCritical( this );
	}
}
