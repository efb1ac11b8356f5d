/*
 * Attaches an EffectDamageUpInZone passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveItemDamageUpInZone : PassiveBase
{
    public PassiveItemDamageUpInZone()
    { 
    }
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectDamageUpInZone());
        base.Select(caster, target, data);
    }
}
