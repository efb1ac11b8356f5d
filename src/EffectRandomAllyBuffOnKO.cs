/*
 * When the owner is KO'd by direct or over-time damage, this picks one living teammate at random
 * and gives it both Attack Up and Defense Up. If no teammate is alive nothing is applied and no
 * charge is spent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Buffs a random ally when owner is KO'd.
/// </summary>
public class EffectRandomAllyBuffOnKO : BaseEffect
{

	public EffectRandomAllyBuffOnKO() : base() { }

	protected EffectRandomAllyBuffOnKO( EffectRandomAllyBuffOnKO other ) : base( other ) { }

	public override void OnTakenDirectDamage( Hero.HealthModifierData modData )
	{
		CreateBuff( modData );
	}

	public override void OnTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		CreateBuff( modData );
	}

	private void CreateBuff( Hero.HealthModifierData modData )
	{
		// Are we activated?
		if ( IsActive() == false )
			return;

		if ( modData.Target.CurrentHealth <= 0 )
		{
			// Find alive teammates
			List<Hero> aliveHeroes = spellTarget.CurrentTeam.Heroes.ToList().FindAll( x => { return x.CurrentHealth > 0 && x != spellTarget; } );

			// The filter excludes the owner and any dead heroes. Random.Range with int arguments
			// excludes its upper bound, so with 3 allies the index is 0, 1 or 2. The same index is
			// used for both buffs, so one hero receives both.
			if ( aliveHeroes.Count > 0 )
			{
				// Get random index
				int randIndex = Random.Range( 0, aliveHeroes.Count );

				// Set add effect
				modData.CastSpell.ResultAddBuff( spellTarget, aliveHeroes[ randIndex ], new EffectAttackUp(), spellData, false,
					FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_BUFF );

				// Set add effect
				modData.CastSpell.ResultAddBuff( spellTarget, aliveHeroes[ randIndex ], new EffectDefenseUp(), spellData, false,
					FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, string.Empty );

				// Only one charge is spent even though two buffs were applied.
				DecrementCharge( modData.CastSpell );
			}
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectRandomAllyBuffOnKO( this );
	}
}
