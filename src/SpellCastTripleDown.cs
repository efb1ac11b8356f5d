/*
 * Applies an EffectTripleDown debuff from caster to target, with the debuffCast and hitDebuff
 * animations, then delegates to base.Select with the same arguments.
 */
using System;
using UnityEngine;

public class SpellCastTripleDown : SpellCast
{
    public SpellCastTripleDown() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "debuffCast";
        this.targetAnimation = "hitDebuff";

        this.ResultAddDebuff(caster, target, new EffectTripleDown(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
        
        base.Select(caster, target, data);
    }
    #endregion
}
