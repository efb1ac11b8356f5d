/*
 * Gives the target a stealth buff and raises its ready value, then defers to base.Select.
 */
using System;
using UnityEngine;
using S13Audio;

public class SpellCastStealthReady : SpellCast
{
    public SpellCastStealthReady() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "buffCast";
        this.targetAnimation = "buffReceive";

        this.ResultAddBuff(caster, target, new EffectStealth(), null, true, "buff", "buff", "sfx_duel_buff");
        // readyUp is scaled by 100 before it is passed on: 0.3 becomes 30.
        this.ResultReadyChange(target, (data.GetParam(CharacterDataManager.SpellParam.readyUp) * 100f), true);
        
        base.Select(caster, target, data);
    }
    #endregion
}
