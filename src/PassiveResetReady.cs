/*
 * Shifts the target's ready by readyUp × 100 minus the caster's CurrentReady; readyUp 0.5 with
 * ready 30 gives +20.
 */
using UnityEngine;

public class PassiveResetReady : PassiveBase
{
    public PassiveResetReady()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        float change = data.GetParam(CharacterDataManager.SpellParam.readyUp) * 100f - caster.CurrentReady;
        ResultReadyChange(target, change);
        base.Select(caster, target, data);
    }
}
