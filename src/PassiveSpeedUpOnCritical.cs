/*
 * Attaches an EffectSpeedUpOnCritical passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveSpeedUpOnCritical : PassiveBase
{
    public PassiveSpeedUpOnCritical()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectSpeedUpOnCritical());
        base.Select(caster, target, data);
    }
}
