/*
 * Gives each living teammate an Attack Up passive while the owner's health is below a fraction of
 * max health, and takes them back once health reaches that fraction or zero. Damage events try to
 * add the buffs, while heals and removal of this effect try to take them off. spellBuffs tracks
 * the buffs handed out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owner's team receives attack up when owner falls below x% HP.
/// </summary>
public class EffectAttackUpTeamWhileDamage : BaseEffect
{
	/// <summary>
	/// Buffs currently applied by this effect; only an empty list lets a new round be created.
	/// </summary>
	List<BaseEffect> spellBuffs = new List<BaseEffect>();


	public EffectAttackUpTeamWhileDamage() : base() { }

	protected EffectAttackUpTeamWhileDamage( EffectAttackUpTeamWhileDamage other ) : base( other ) { }

	/// <summary>
	/// Buffs are cleared first, but only if the owner's health passes RemoveAttackUp's check.
	/// </summary>
	public override void RemoveEffect( BaseCastable castSpell = null )
	{
		RemoveAttackUp( castSpell );

		base.RemoveEffect( castSpell );
	}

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
		// Example: MaxHealth 1000 and healthMax 0.3 give a threshold of 300, so damage to 250 HP
		// buffs the team, while a KO removes any buffs instead.
		if ( spellTarget.CurrentHealth == 0 )
		{
			RemoveAttackUp( castSpell );
		}
		else if ( spellTarget.CurrentHealth < ( spellTarget.MaxHealth * spellData.GetParam( CharacterDataManager.SpellParam.healthMax ) ) && spellBuffs.Count == 0 )
		{
			foreach ( Hero hero in spellTarget.CurrentTeam.Heroes )
			{
				if ( hero.CurrentHealth > 0 )
				{
					EffectAttackUp eff = new EffectAttackUp();

					// Add buff to team
					castSpell.ResultAddPassive( spellTarget, hero, eff, spellData, false );

					eff.EffectRemoveChange += OnEffectRemove;

					spellBuffs.Add( eff );
				}
			}
		}
	}

	private void RemoveAttackUp( BaseCastable castSpell )
	{
		if ( spellTarget.CurrentHealth == 0 || spellTarget.CurrentHealth >= ( spellTarget.MaxHealth * spellData.GetParam( CharacterDataManager.SpellParam.healthMax ) ) )
		{
			foreach ( EffectAttackUp eff in spellBuffs )
			{
				// Unsubscribing first keeps OnEffectRemove from changing spellBuffs during this
				// loop.
				eff.EffectRemoveChange -= OnEffectRemove;

				if ( castSpell != null )
				{
					castSpell.ResultRemoveEffect( eff );
				}
				else
				{
					eff.spellTarget.RemovePassive( eff );
				}
			}

			spellBuffs.Clear();
		}
	}

	private void OnEffectRemove( BaseEffect effect )
	{
		// Remove reference to allow effect to be removed
		effect.EffectRemoveChange -= OnEffectRemove;

		// Once every buff is gone this way, CreateAttackUp can hand out a fresh set.
		spellBuffs.Remove( effect );
	}

	public override BaseCastable Clone()
	{
		return new EffectAttackUpTeamWhileDamage( this );
	}
}
