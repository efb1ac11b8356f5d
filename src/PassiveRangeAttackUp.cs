/*
 * Attaches EffectRangeAttackUp to the target argument rather than the caster, then calls
 * PassiveBase.Select.
 */
using UnityEngine;

public class PassiveRangeAttackUp : PassiveBase
{
    public PassiveRangeAttackUp()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, target, new EffectRangeAttackUp());
        base.Select(caster, target, data);
    }
}
