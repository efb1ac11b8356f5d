/*
 * Adds an EffectDefenseUp buff to the caster, then runs SpellCastTaunt's Select with the caster as
 * target in place of the target passed in.
 */
using UnityEngine;
using System;
using System.Linq;

public class SpellCastTauntDefenseUp : SpellCastTaunt 
{
    public SpellCastTauntDefenseUp() : base() 
    {
    }
    
    // Action Functions
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data) 
    {
        this.ResultAddBuff(caster, caster, new EffectDefenseUp(), null, true, string.Empty, string.Empty, "sfx_duel_buff");
        
        base.Select(caster, caster, data);
    }
}
