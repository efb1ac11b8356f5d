/*
 * Melee damage spell that, before its damage, moves one random active buff from the target to the
 * caster.
 */
using System;
using System.Linq;
using UnityEngine;

public class SpellMeleeDamageStealBuff : SpellMeleeDamage
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        var buffs = target.CurrentBuffs.FindAll(x => x.IsActive());
        if (buffs.Count > 0)
        {
            // Integer Range excludes the upper bound, so the index runs from 0 to Count − 1.
            var rand = UnityEngine.Random.Range(0, buffs.Count);
            var buffToSteal = buffs[rand];
            // The same effect object is removed from the target, then added to the caster with its
            // own spellData.
            ResultRemoveEffect(buffToSteal, false);
            ResultAddBuff(caster, caster, buffToSteal, buffToSteal.spellData, false, "buff", "buff", "sfx_duel_buff");
        }
            
        base.Select(caster, target, data);
    }
}
