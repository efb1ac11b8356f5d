/*
 * Keeps a single passive Attack Up on the owner while its health is below maximum. Damage hooks
 * try to add it, heal hooks try to remove it, and spellBuff holds the one live instance so it is
 * not added twice. Each hook spends a charge even when nothing changes.
 */
using UnityEngine;

/// <summary>
/// Applies the passive "AttackUp" while owner is below full HP.
/// </summary>
public class EffectAttackUpWhileDamage : BaseEffect
{
	/// <summary>
	/// Null while no passive is applied; set in CreateAttackUp and cleared in RemoveAttackUp.
	/// </summary>
	EffectAttackUp spellBuff;

	public EffectAttackUpWhileDamage() : base() { }

	protected EffectAttackUpWhileDamage( EffectAttackUpWhileDamage other ) : base( other ) { }

	public override void OnTakenDirectDamage( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		CreateAttackUp( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	public override void OnTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		CreateAttackUp( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	public override void OnTakenHeal( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		RemoveAttackUp( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	public override void OnTakenHealOverTime( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		RemoveAttackUp( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	private void CreateAttackUp( BaseCastable castSpell )
	{
		// At exactly zero health the add path hands off to RemoveAttackUp, whose full-health test
		// decides whether anything is removed.
		if ( spellTarget.CurrentHealth == 0 )
		{
			RemoveAttackUp( castSpell );
		}
		else if ( spellTarget.CurrentHealth < spellTarget.MaxHealth && spellBuff == null )
		{
			// Example with MaxHealth 1000: a hit to 750 finds spellBuff null and adds the buff,
			// and a later hit to 500 skips because spellBuff is already set.
			spellBuff = new EffectAttackUp();

			// Add buff to self
			castSpell.ResultAddPassive( spellTarget, spellTarget, spellBuff, spellData, false );
		}
	}

	private void RemoveAttackUp( BaseCastable castSpell )
	{
		// Only a heal back to exactly MaxHealth removes the buff, so a heal from 500 to 900 of
		// 1000 keeps it.
		if ( spellTarget.CurrentHealth == spellTarget.MaxHealth && spellBuff != null )
		{
			castSpell.ResultRemoveEffect( spellBuff );

			// Cleared after removal so the next damage can add a fresh instance.
			spellBuff = null;
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectAttackUpWhileDamage( this );
	}
}
