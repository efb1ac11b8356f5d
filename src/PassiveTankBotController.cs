/*
 * Attaches an EffectTankBotController passive to the caster itself, then calls PassiveBase.Select
 * with the same arguments.
 */
using UnityEngine;

public class PassiveTankBotController : PassiveBase
{
    public PassiveTankBotController()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddPassive(caster, caster, new EffectTankBotController());
        base.Select(caster, target, data);
    }
}
