/*
 * Attaches an EffectWATRController passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveWATRController : PassiveBase
{
    public PassiveWATRController()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectWATRController());
        base.Select(caster, target, data);
    }
}
