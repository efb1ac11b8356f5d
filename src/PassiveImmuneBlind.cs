/*
 * Attaches a fresh EffectImmuneBlind passive to the caster, ignoring the target, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveImmuneBlind : PassiveBase
{
    public PassiveImmuneBlind()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneBlind());
        base.Select(caster, target, data);
    }
}
