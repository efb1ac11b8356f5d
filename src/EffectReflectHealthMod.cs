/*
 * Keeps one passive Reflect on the owner while its health is below a fraction of maximum set by
 * the healthMax param. Damage hooks may add it and heal hooks may remove it, and spellBuff tracks
 * the live instance so it is not duplicated. Each hook spends a charge regardless of outcome.
 */
using UnityEngine;

/// <summary>
/// While owner is below x% HP, it will reflect x%, all damage back to the attacker.
/// </summary>
public class EffectReflectHealthMod : BaseEffect
{
	/// <summary>
	/// Null while no reflect is applied.
	/// </summary>
	EffectReflect spellBuff;


	public EffectReflectHealthMod() : base() { }

	protected EffectReflectHealthMod( EffectReflectHealthMod other ) : base( other ) { }

	public override void OnTakenDirectDamage( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		CreateReflect( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	public override void OnTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		CreateReflect( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	public override void OnTakenHeal( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		RemoveReflect( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	public override void OnTakenHealOverTime( Hero.HealthModifierData modData )
	{
		if ( IsActive() == false )
			return;

		RemoveReflect( modData.CastSpell );

		DecrementCharge( modData.CastSpell );
	}

	private void CreateReflect( BaseCastable castSpell )
	{
		// At zero health the add path goes to RemoveReflect, which removes only if health meets
		// the threshold.
		if ( spellTarget.CurrentHealth == 0 )
		{
			RemoveReflect( castSpell );
		}
		else if ( spellTarget.CurrentHealth < ( spellData.GetParam( CharacterDataManager.SpellParam.healthMax ) * spellTarget.MaxHealth ) && spellBuff == null )
		{
			// healthMax acts as a fraction: with 0.3 and MaxHealth 1000 the threshold is 300, so
			// health 250 adds the reflect and 320 does not.
			spellBuff = new EffectReflect();

			// Add buff to self
			castSpell.ResultAddPassive( spellTarget, spellTarget, spellBuff, spellData, false );
		}
	}

	private void RemoveReflect( BaseCastable castSpell )
	{
		// Uses >= so health exactly at the threshold (300 of 1000 with 0.3) removes it. This pairs
		// with the strict < used when adding, so the two conditions never overlap.
		if ( spellTarget.CurrentHealth >= ( spellData.GetParam( CharacterDataManager.SpellParam.healthMax ) * spellTarget.MaxHealth ) && spellBuff != null )
		{
			castSpell.ResultRemoveEffect( spellBuff );

			// Cleared so that a later drop below the threshold can add a new instance.
			spellBuff = null;
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectReflectHealthMod( this );
	}
}
