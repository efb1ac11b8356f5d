/*
 * Random-target melee damage that adds a confuse debuff to each hero whose health change was a
 * critical hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellMeleeDamageRandomTargetConfuse : SpellMeleeDamageRandomTarget
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        base.Select(caster, target, data);
    }

    /// <summary>
    /// Runs after all health changes are queued; non-critical entries add nothing.
    /// </summary>
    protected override void OnHealthChangeComplete(Dictionary<Hero, Hero.HealthModifierData> modDatas)
    {
        foreach (var modData in modDatas)
        {
            if (modData.Value.Type == Hero.HealthModifierType.Critical)
            {
                ResultAddDebuff(spellCaster, modData.Key, new EffectConfuse(), null, true, "debuff", "buff", "sfx_duel_debuf");
            }
        }
    }
}
