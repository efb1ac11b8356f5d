/*
 * Gives the caster itself, not the chosen target, an EffectHealReceiveDownOnCritical passive, then
 * calls PassiveBase.Select.
 */
using UnityEngine;

public class PassiveHealReceiveDownOnCritical : PassiveBase
{
    public PassiveHealReceiveDownOnCritical()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectHealReceiveDownOnCritical());
        base.Select(caster, target, data);
    }
}
