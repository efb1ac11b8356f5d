/*
 * Removes every active debuff from the target, using the buffCast and buffReceive animations.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellCastCleanseAll : SpellCast
{
    public SpellCastCleanseAll()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        // FindAll builds a separate list, so the loop does not walk CurrentDebuffs itself while
        // removals are recorded.
        List<BaseEffect> debuffs = target.CurrentDebuffs.FindAll(x => x.IsActive());
        foreach (BaseEffect debuff in debuffs)
        {
            ResultRemoveEffect(debuff);
        }
        base.Select(caster, target, data);
    }
}
