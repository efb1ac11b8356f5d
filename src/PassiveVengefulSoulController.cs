/*
 * Attaches an EffectVengefulSoulController passive to the caster itself, then calls
 * PassiveBase.Select with the same arguments.
 */
using UnityEngine;

public class PassiveVengefulSoulController : PassiveBase
{
    public PassiveVengefulSoulController()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectVengefulSoulController());
        base.Select(caster, target, data);
    }
}
