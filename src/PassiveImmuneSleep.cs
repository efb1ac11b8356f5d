/*
 * Attaches a fresh EffectImmuneSleep passive to the caster, ignoring the target, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveImmuneSleep : PassiveBase
{
    public PassiveImmuneSleep()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneSleep());
        base.Select(caster, target, data);
    }
}
