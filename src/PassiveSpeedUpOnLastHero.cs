/*
 * Attaches an EffectSpeedUpOnLastHero passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveSpeedUpOnLastHero : PassiveBase
{
    public PassiveSpeedUpOnLastHero()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectSpeedUpOnLastHero());
        base.Select(caster, target, data);
    }
}
