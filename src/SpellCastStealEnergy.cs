/*
 * Drains energy from the target's team and then gives the same amount through the caster. On a
 * successful chance roll it picks a target, works out and clamps an amount, and records a negative
 * energy change on the target. It then subscribes to OnStateChangeComplete, where a matching
 * positive change is recorded with spellCaster and spellTarget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellCastStealEnergy : SpellCast
{
    /// <summary>
    /// Amount drained in Select, read back by HandleStateChangeComplete for the gain.
    /// </summary>
    private int energyChange;
    
    public SpellCastStealEnergy() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "debuffCast";
        this.targetAnimation = "hitDebuff";

        // The roll uses the chance parameter of this.spellData. On failure no energy change or
        // handler is added, but base.Select still runs.
        if (GeneralUtils.IsInRandomRange(0f, 1f, this.spellData.GetParam(CharacterDataManager.SpellParam.chance)))
        {
            if (target == null)
            {
                Team opponentTeam = BanditsSingleton<DuelManager>.Instance.OtherTeam(caster.CurrentTeam);
                // With no target given, the roster is copied and filtered to heroes with health
                // above zero, and the first one is taken. If none are alive, target stays null and
                // nothing is drained.
                List<Hero> aliveTargets = new List<Hero>(opponentTeam.Heroes).FindAll(x => (x.CurrentHealth > 0));

                if (aliveTargets.Count > 0)
                {
                    target = aliveTargets[0];
                }
            }

            if (target != null)
            {
                energyChange = 0;

                // A '%' in the raw parameter string makes the numeric value a multiplier of the
                // team's energy: 0.25 with 40 energy gives 10 after truncation. Otherwise the
                // value is a flat amount.
                if (this.spellData.GetParamStr(CharacterDataManager.SpellParam.energy).Contains("%"))
                {
                    float percentage = (float)this.spellData.GetParam(CharacterDataManager.SpellParam.energy);

                    energyChange = (int)(target.CurrentTeam.Energy * percentage);
                }
                else
                {
                    energyChange = (int)this.spellData.GetParam(CharacterDataManager.SpellParam.energy);
                }

                // Never take more than the team holds: 30 requested from 12 energy becomes 12.
                if (target.CurrentTeam.Energy < energyChange)
                {
                    energyChange = target.CurrentTeam.Energy;
                }
                
                this.ResultEnergyChange(target, target, -energyChange, true);
                this.OnStateChangeComplete += this.HandleStateChangeComplete;
            }
        }
        
        base.Select(caster, target, data);
    }
    
    private void HandleStateChangeComplete(BaseCastable castable)
    {
        // Unsubscribing first makes the gain run once for each subscription made in Select.
        this.OnStateChangeComplete -= this.HandleStateChangeComplete;
        
        this.ResultEnergyChange(this.spellCaster, this.spellTarget, this.energyChange, true);
    }
    #endregion
}
