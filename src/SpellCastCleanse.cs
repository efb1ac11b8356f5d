/*
 * Removes one randomly chosen active debuff from the target, if there is one, using buff
 * animations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellCastCleanse : SpellCast
{
    public SpellCastCleanse()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        List<BaseEffect> debuffs = target.CurrentDebuffs.FindAll(x => x.IsActive());
        if (debuffs.Count > 0)
        {
            // Int Range excludes the maximum: with three debuffs, index is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, debuffs.Count);
            ResultRemoveEffect(debuffs[index]);
        }
        base.Select(caster, target, data);
    }
}
