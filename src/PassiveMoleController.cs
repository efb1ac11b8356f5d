/*
 * Attaches an EffectMoleController passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveMoleController : PassiveBase
{
    public PassiveMoleController()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectMoleController());
        base.Select(caster, target, data);
    }
}
