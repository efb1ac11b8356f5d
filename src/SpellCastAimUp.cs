/*
 * Buffs the chosen target with EffectAimUp using the buffCast and buffReceive animations, then
 * hands off to SpellCast.Select.
 */
using UnityEngine;

public class SpellCastAimUp : SpellCast
{
    public SpellCastAimUp()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        ResultAddBuff(caster, target, new EffectAimUp());
        base.Select(caster, target, data);
    }
}
