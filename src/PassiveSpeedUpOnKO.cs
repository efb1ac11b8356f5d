/*
 * Attaches an EffectSpeedUpOnKO passive to the caster itself, then calls PassiveBase.Select with
 * the same arguments.
 */
using UnityEngine;

public class PassiveSpeedUpOnKO : PassiveBase
{
    public PassiveSpeedUpOnKO()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectSpeedUpOnKO());
        base.Select(caster, target, data);
    }
}
