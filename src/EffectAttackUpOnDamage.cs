/*
 * Adds a timed Attack Up buff to the owner after a direct hit and spends a charge each time.
 * Damage over time never triggers it, because only the direct-damage hook is overridden.
 */
using UnityEngine;

/// <summary>
/// Owner receives attack up when taking damage.
/// </summary>
public class EffectAttackUpOnDamage : BaseEffect
{

	public EffectAttackUpOnDamage() : base() { }

	protected EffectAttackUpOnDamage( EffectAttackUpOnDamage other ) : base( other ) { }

	public override void OnTakenDirectDamage( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		// Delta is zero or negative for damage, so a hit that deals 0 still grants the buff.
		if ( modData.Delta <= 0 )
		{
			modData.CastSpell.ResultAddBuff( spellTarget, spellTarget, new EffectAttackUp(), spellData, false
				, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_BUFF );
			DecrementCharge( modData.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectAttackUpOnDamage( this );
	}
}
