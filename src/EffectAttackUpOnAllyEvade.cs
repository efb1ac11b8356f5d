/*
 * Gives the owner a timed Attack Up buff whenever an ally is still alive after an attack on it
 * missed. Direct damage and damage over time both feed the same private handler, so either kind of
 * miss can trigger it.
 */
using UnityEngine;

/// <summary>
/// Gives the owner an Attack boost when an ally evades an attack.
/// </summary>
public class EffectAttackUpOnAllyEvade : BaseEffect
{

	public EffectAttackUpOnAllyEvade() : base() { }

	protected EffectAttackUpOnAllyEvade(EffectAttackUpOnAllyEvade other) : base(other) { }

	public override void OnAllyTakenDirectDamage( Hero.HealthModifierData modData )
	{
		OnDamage( modData );
	}

	public override void OnAllyTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		OnDamage( modData );
	}

	private void OnDamage( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		// The health check skips allies who are already KO'd. Only a Miss result qualifies, so
		// hits and criticals on the ally are ignored.
		if ( modData.Target.CurrentHealth > 0 && modData.Type == Hero.HealthModifierType.Miss )
		{
			// The owner is both source and recipient of the buff, and the spell that made the
			// attack records the result.
			modData.CastSpell.ResultAddBuff( spellTarget, spellTarget, new EffectAttackUp(), spellData, false
				, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_BUFF );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectAttackUpOnAllyEvade( this );
	}
}
