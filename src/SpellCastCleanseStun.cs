/*
 * Removes every active debuff on the target that carries Status.Stun and leaves the other debuffs
 * in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellCastCleanseStun : SpellCast
{
    public SpellCastCleanseStun()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        List<BaseEffect> debuffs = target.CurrentDebuffs.FindAll(x => x.IsActive());
        foreach (BaseEffect debuff in debuffs)
        {
            // Each matching debuff is removed whole through ResultRemoveEffect.
            if (debuff.HasStatus(Status.Stun))
            {
                ResultRemoveEffect(debuff);
            }
        }
        base.Select(caster, target, data);
    }
}
