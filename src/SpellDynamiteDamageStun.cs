/*
 * Dynamite spell that damages the opposing team and stuns each hero whose hit comes out critical.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SpellDynamiteDamageStun : SpellDynamite
{
    public SpellDynamiteDamageStun() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        Team opponentTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(caster.CurrentTeam);
        // The spell's chance parameter fills the argument where the AimDown variant passes 1f.
        Dictionary<Hero, Hero.HealthModifierData> damages = caster.GetFinalAttacks(this, new List<Hero>(opponentTeam.Heroes), 0f, data.GetParam(CharacterDataManager.SpellParam.chance), false, -1f, 0f);
        
        foreach (var data2 in damages)
        {			
            this.ResultHealthChange(data2.Key, data2.Value, true);
            
            // Only Critical hits add the EffectStun debuff; other hits just take damage.
            if (data2.Value.Type == Hero.HealthModifierType.Critical)
            {
                this.ResultAddDebuff(caster, data2.Key, new EffectStun(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
            }
        }
        
        base.Select(caster, target, data);
    }
    #endregion
}
