/*
 * Attaches a new EffectHealReceiveUp passive to the caster itself, then lets PassiveBase.Select
 * finish.
 */
using UnityEngine;

public class PassiveHealReceiveUp : PassiveBase
{
    public PassiveHealReceiveUp()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectHealReceiveUp());
        base.Select(caster, target, data);
    }
}
