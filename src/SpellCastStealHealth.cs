/*
 * Damages the target and heals the caster by the combined damage. Every hero in the map returned
 * by GetFinalAttack gets a health change and a debuff damage effect, and their deltas are summed.
 * With a null target nothing is recorded before base.Select.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellCastStealHealth : SpellCast
{
    public SpellCastStealHealth() : base()
    {
    }
    
    #region Action Functions
    
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        this.castAnimation = "debuffCast";
        this.targetAnimation = "hit";

        if (target != null)
        {
            int sum = 0;
            Dictionary<Hero, Hero.HealthModifierData> damages = caster.GetFinalAttack(this, target, 0f, 1f, false, -1f, 0f);

            foreach (var data2 in damages)
            {
                this.ResultHealthChange(data2.Key, data2.Value, true);
                this.AddDamageEffect(data2.Key, "debuff", string.Empty);

                sum += data2.Value.Delta;
            }

            // The heal amount is the negated sum of the deltas: deltas of -15 and -5 give a heal
            // of 20.
            Hero.HealthModifierData healData = new Hero.HealthModifierData(caster, -sum, Hero.HealthModifier.Heal, Hero.HealthModifierType.None, 1f, 0f, null);

            this.ResultHealthChange(caster, healData, false);
            this.AddHealEffect(caster);
        }
        base.Select(caster, target, data);
    }
    #endregion
}
