/*
 * Removes one random debuff from the target, if there is one, then adds an EffectHealReceiveUp
 * buff in every case.
 */
using System;
using UnityEngine;

public class SpellCastCleanseHealReceiveUp : SpellCast
{
    public SpellCastCleanseHealReceiveUp()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target.CurrentDebuffs.Count > 0)
        {
            // Picks among all CurrentDebuffs, active or not; the int Range maximum is exclusive,
            // which keeps index in bounds.
            int index = UnityEngine.Random.Range(0, target.CurrentDebuffs.Count);
            ResultRemoveEffect(target.CurrentDebuffs[index]);
        }
        ResultAddBuff(caster, target, new EffectHealReceiveUp());
        base.Select(caster, target, data);
    }
}
