/*
 * Attaches a fresh EffectImmuneDoT passive to the caster, ignoring the target, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveImmuneDoT : PassiveBase
{
    public PassiveImmuneDoT()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneDoT());
        base.Select(caster, target, data);
    }
}
