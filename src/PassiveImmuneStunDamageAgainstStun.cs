/*
 * Attaches an EffectImmuneStunDamageAgainstStun passive to the caster itself, then calls
 * PassiveBase.Select with the unchanged arguments.
 */
using UnityEngine;

public class PassiveImmuneStunDamageAgainstStun : PassiveBase
{
    public PassiveImmuneStunDamageAgainstStun()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectImmuneStunDamageAgainstStun());
        base.Select(caster, target, data);
    }
}
