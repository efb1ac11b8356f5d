/*
 * Attaches a fresh EffectImmuneDebuff passive to the caster, ignoring the target, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveImmuneDebuff : PassiveBase
{
    public PassiveImmuneDebuff()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneDebuff());
        base.Select(caster, target, data);
    }
}
