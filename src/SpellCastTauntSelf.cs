/*
 * Applies an EffectTaunt buff to the target. The cast animation, effect name and sound depend on
 * the caster's character name.
 */
using System;
using UnityEngine;

public class SpellCastTauntSelf : SpellCast
{
    public SpellCastTauntSelf() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // A character named Lawbringer uses the theLaw animation, effect and sound, and every
        // other character uses the generic taunt. No target animation is set in either branch.
        if (caster.HeroData.ClassData.Character.Name == "Lawbringer")
        {
            this.castAnimation = "theLaw";
            this.ResultAddBuff(caster, target, new EffectTaunt(), null, true, "theLaw", "buff", "sfx_thelaw-spell-02");
        }
        else
        {
            this.castAnimation = "taunt";
            this.ResultAddBuff(caster, target, new EffectTaunt(), null, true, "buff", "buff", "sfx_duel_buff");
        }
        
        base.Select(caster, target, data);
    }
    #endregion
}
