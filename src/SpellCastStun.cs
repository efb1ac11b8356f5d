/*
 * Places an EffectStun debuff from caster to target, with the debuffCast and hitDebuff animations,
 * before passing the same arguments to base.Select.
 */
using System;
using UnityEngine;

public class SpellCastStun : SpellCast
{
    #region Constructors

    public SpellCastStun()
        : base()
    {
    }
    #endregion

    #region Action Functions
	
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "debuffCast";
        this.targetAnimation = "hitDebuff";

        this.ResultAddDebuff(caster, target, new EffectStun(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
        
        base.Select(caster, target, data);
    }
    #endregion
}
