/*
 * Attaches an EffectResetReadyOnDamage passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveResetReadyOnDamage : PassiveBase
{
    public PassiveResetReadyOnDamage()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectResetReadyOnDamage());
        base.Select(caster, target, data);
    }
}
