using UnityEngine;
using System.Collections;

/// <summary>
/// Mirrors the owner's basic attack on the killer of the owner's ally.
/// Requires the two common spells: 'CounterMelee' and 'CounterShoot'.
/// They do not have to be in use by any hero.
/// </summary>
public class EffectCounterOnAllyKO : BaseEffect
{

	public EffectCounterOnAllyKO() : base() { }

	protected EffectCounterOnAllyKO( EffectCounterOnAllyKO other ) : base( other ) { }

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
		// Are we activated?
		if ( IsActive() == false )
			return;

		if ( modData.Target.CurrentHealth <= 0 && modData.CastSpell.spellCaster.CurrentHealth > 0 )
		{
			CharacterDataManager.SpellData spellBasic = spellTarget.HeroData.Spells.Find( x => { return x.IsBasic == true; } );

			CharacterDataManager.SpellData spellCounter = null;

			// Determine the spell type we can use
			if ( spellBasic.Type == CharacterDataManager.SpellType.SpellMeleeDamage )
				spellCounter = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell( CharacterDataManager.CommonSpell.CounterMelee );
			else if ( spellBasic.Type == CharacterDataManager.SpellType.SpellShootDamage )
				spellCounter = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell( CharacterDataManager.CommonSpell.CounterShoot );

			// Did we find a valid counter spell, if so create it and attach our param values
			// sets damage multiplier of our own basic attack
			if ( spellCounter != null )
			{
				spellCounter.Params[ CharacterDataManager.SpellParam.damage ] = spellData.GetParamStr( CharacterDataManager.SpellParam.damage );

				// Create the new counter spell
				SpellBase actualSpell = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell( spellCounter, spellTarget );

				// Queue it to hit the hero who KO'd our ally
				modData.CastSpell.EnqueueSelect( actualSpell, spellTarget, modData.CastSpell.spellCaster, spellCounter );

				DecrementCharge( modData.CastSpell );
			}
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectCounterOnAllyKO( this );
	}
}
