/*
 * Random-target melee damage that raises the caster's ready value for each critical hit among the
 * health changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellMeleeDamageRandomTargetReadyUp : SpellMeleeDamageRandomTarget
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        base.Select(caster, target, data);
    }

    protected override void OnHealthChangeComplete(Dictionary<Hero, Hero.HealthModifierData> modDatas)
    {
        foreach (var modData in modDatas)
        {
            if (modData.Value.Type == Hero.HealthModifierType.Critical)
            {
                // A readyUp of 0.1 gives +10 per critical entry, and two critical entries add it
                // twice.
                var readyUp = spellData.GetParam(CharacterDataManager.SpellParam.readyUp)*100;
                ResultReadyChange(spellCaster, readyUp, false);
            }
        }
    }
}
