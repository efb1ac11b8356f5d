/*
 * Attaches an EffectSpeedUpOnEvade passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveSpeedUpOnEvade : PassiveBase
{
    public PassiveSpeedUpOnEvade()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectSpeedUpOnEvade());
        base.Select(caster, target, data);
    }
}
