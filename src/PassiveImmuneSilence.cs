/*
 * Attaches a fresh EffectImmuneSilence passive to the caster, ignoring the target, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveImmuneSilence : PassiveBase
{
    public PassiveImmuneSilence()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneSilence());
        base.Select(caster, target, data);
    }
}
