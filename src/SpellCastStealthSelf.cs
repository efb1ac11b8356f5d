/*
 * Applies an EffectStealth buff to whatever target is passed in, with buff animations. Nothing in
 * this method replaces that target with the caster.
 */
using System;
using UnityEngine;

public class SpellCastStealthSelf : SpellCast
{
    public SpellCastStealthSelf() : base()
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
