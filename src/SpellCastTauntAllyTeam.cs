/*
 * Gives an EffectTaunt buff to each living teammate of the caster, leaving out the caster itself.
 */
using UnityEngine;
using System;
using System.Linq;

public class SpellCastTauntAllyTeam : SpellCast 
{
    public SpellCastTauntAllyTeam() : base() 
    {
    }

    // Action Functions
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data) 
    {
        foreach (Hero hero in caster.CurrentTeam.Heroes) 
        {
            // The animation names are set inside the loop, so if no other teammate is alive this
            // method leaves them unset.
            if (hero.CurrentHealth > 0 && hero != caster) 
            {
                this.castAnimation = "buffCast";
                this.targetAnimation = "taunt";
                
                this.ResultAddBuff(caster, hero, new EffectTaunt(), null, true, "buff", "buff", "sfx_duel_buff");
            }
        }
        
        base.Select(caster, target, data);
    }
}
