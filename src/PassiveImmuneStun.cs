/*
 * Attaches a fresh EffectImmuneStun passive to the caster, ignoring the target, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveImmuneStun : PassiveBase
{
    public PassiveImmuneStun()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneStun());
        base.Select(caster, target, data);
    }
}
