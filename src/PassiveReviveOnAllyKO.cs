/*
 * Attaches an EffectReviveOnAllyKO passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveReviveOnAllyKO : PassiveBase
{
    public PassiveReviveOnAllyKO()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectReviveOnAllyKO());
        base.Select(caster, target, data);
    }
}
