/*
 * Attaches an EffectSpeedUpOnAllyCritical passive to the caster itself, then calls
 * PassiveBase.Select with the same arguments.
 */
using UnityEngine;

public class PassiveSpeedUpOnAllyCritical : PassiveBase
{
    public PassiveSpeedUpOnAllyCritical()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectSpeedUpOnAllyCritical());
        base.Select(caster, target, data);
    }
}
