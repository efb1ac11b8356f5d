/*
 * Grants an EffectStealth buff from the caster to the given target, with the buffCast and
 * buffReceive animations, then defers to base.Select.
 */
using System;
using UnityEngine;
using S13Audio;

public class SpellCastStealthAlly : SpellCast
{
    public SpellCastStealthAlly() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "buffCast";
        this.targetAnimation = "buffReceive";

        this.ResultAddBuff(caster, target, new EffectStealth(), null, true, "buff", "buff", "sfx_duel_buff");
        
        base.Select(caster, target, data);
    }
    #endregion
}
