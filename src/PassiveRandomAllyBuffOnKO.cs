/*
 * Attaches an EffectRandomAllyBuffOnKO passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveRandomAllyBuffOnKO : PassiveBase
{
    public PassiveRandomAllyBuffOnKO()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectRandomAllyBuffOnKO());
        base.Select(caster, target, data);
    }
}
