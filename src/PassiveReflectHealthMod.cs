/*
 * Attaches an EffectReflectHealthMod passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveReflectHealthMod : PassiveBase
{
    public PassiveReflectHealthMod()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectReflectHealthMod());
        base.Select(caster, target, data);
    }
}
