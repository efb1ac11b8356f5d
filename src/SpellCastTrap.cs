/*
 * Places an EffectConfuseTrap on the target as a buff, with the buffCast and buffReceive
 * animations, then calls base.Select.
 */
using System;
using UnityEngine;

public class SpellCastTrap : SpellCast
{
	public SpellCastTrap() : base()
	{
	}

    // Action Functions
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data) 
    {
        this.castAnimation = "buffCast";
        this.targetAnimation = "buffReceive";

        this.ResultAddBuff(caster, target, new EffectConfuseTrap(), null, true, "buff", "buff", "sfx_duel_buff");
        
        base.Select(caster, target, data);
    }
}
