/*
 * Spell cast that puts an EffectSleep debuff on the given target, with the debuffCast and hitSleep
 * animations, before handing over to base.Select.
 */
using System;
using UnityEngine;

public class SpellCastSleep : SpellCast
{
    public SpellCastSleep() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "debuffCast";
        this.targetAnimation = "hitSleep";
        
        // The sleep effect is registered as a debuff result from caster to target before
        // base.Select is reached.
        this.ResultAddDebuff(caster, target, new EffectSleep(), null, true, "debuff", "buff", "sfx_duel_debuf", true);

        base.Select(caster, target, data);
    }
    #endregion
}
