/*
 * Attaches a new EffectHoTOnCritical passive to the caster itself, then lets PassiveBase.Select
 * finish.
 */
using UnityEngine;

public class PassiveHoTOnCritical : PassiveBase
{
    public PassiveHoTOnCritical()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectHoTOnCritical());
        base.Select(caster, target, data);
    }
}
