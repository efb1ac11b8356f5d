/*
 * Gives the owner a timed Speed Up buff each time an ally's attack completes as a critical. This
 * handler spends no charge, unlike the version that triggers on the owner's own criticals.
 */
using UnityEngine;

/// <summary>
/// Owner get's speed up when ally gets a critical hit.
/// </summary>
public class EffectSpeedUpOnAllyCritical : BaseEffect
{

	public EffectSpeedUpOnAllyCritical() : base() { }

	protected EffectSpeedUpOnAllyCritical( EffectSpeedUpOnAllyCritical other ) : base( other ) { }

	public override void OnAllyAttackComplete( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		// Only Critical counts, so normal hits and misses are ignored. The owner applies the buff
		// to itself.
		if ( modData.Type == Hero.HealthModifierType.Critical )
		{
			modData.CastSpell.ResultAddBuff( spellTarget, spellTarget, new EffectSpeedUp(), spellData, false,
				FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_BUFF );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectSpeedUpOnAllyCritical( this );
	}
}
