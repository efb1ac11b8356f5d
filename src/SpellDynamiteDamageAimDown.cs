/*
 * Dynamite spell that damages the opposing team and puts an EffectAimDown debuff on each hero that
 * is hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SpellDynamiteDamageAimDown : SpellDynamite
{
	public SpellDynamiteDamageAimDown() : base()
	{
	}

    // Action Functions
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {        
        Team opponentTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(caster.CurrentTeam);
        // The unfiltered roster is passed. Which heroes come back is up to GetFinalAttacks, and
        // each returned hero gets both the damage and the debuff.
        Dictionary<Hero, Hero.HealthModifierData> damages = caster.GetFinalAttacks(this, new List<Hero>(opponentTeam.Heroes), 0f, 1f, false, -1f, 0f);
        
        foreach (var data2 in damages)
        {			
            this.ResultHealthChange(data2.Key, data2.Value, true);
            this.ResultAddDebuff(caster, data2.Key, new EffectAimDown(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
        }
        
        base.Select(caster, target, data);
    }
}
