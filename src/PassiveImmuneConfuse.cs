/*
 * Attaches a fresh EffectImmuneConfuse passive to the caster, ignoring the target, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveImmuneConfuse : PassiveBase
{
    public PassiveImmuneConfuse()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneConfuse());
        base.Select(caster, target, data);
    }
}
