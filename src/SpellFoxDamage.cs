/*
 * Fox spell that damages a living target, records each health change and adds a hit particle on
 * the final target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellFoxDamage : SpellFox
{
    public SpellFoxDamage() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // A null or defeated target gets no damage, but base.Select still runs.
        if (target != null && target.CurrentHealth > 0)
        {
            this.targetAnimation = "hit";
            
            Dictionary<Hero, Hero.HealthModifierData> damages = caster.GetFinalAttack(this, target, 0f, 1f, false, -1f, 0f);
            
            foreach (var data2 in damages)
            {
                // target moves to each unprotected hero in the map, so the last one gets the hit
                // particle and goes to base.Select. If every hero is protected, the original
                // target stays.
                if (!this.IsProtected(data2.Key))
                {
                    target = data2.Key;
                }
                
                this.ResultHealthChange(data2.Key, data2.Value, true);
            }
            
            this.AddHitParticle(target);
        }
        
        base.Select(caster, target, data);
    }
    #endregion
}
