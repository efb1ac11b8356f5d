/*
 * When the hero carrying this effect takes direct damage, one randomly chosen living teammate gets
 * a DefenseUp buff built from this effect's spell data, and one charge is spent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class EffectAllyDefenseUpOnDamage : BaseEffect 
{
    public EffectAllyDefenseUpOnDamage() 
    {
    }

    protected EffectAllyDefenseUpOnDamage(EffectAllyDefenseUpOnDamage other) : 
        base(other)
    {
    }

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }
        // A negative delta means health was lost, so heals and zero-change hits are ignored.
        if (modData.Delta < 0)
        {
            // Only living allies can be picked. The carrier is removed so the buff always goes to
            // someone else. If no other ally is alive, nothing happens and no charge is spent.
            var currentAllies = spellTarget.CurrentTeam.Heroes.ToList().FindAll(x => x.CurrentHealth > 0);
            currentAllies.Remove(this.spellTarget);
            if (currentAllies.Count > 0)
            {
                // The int overload excludes the upper bound, so with 3 allies rand is 0, 1 or 2.
                int rand = UnityEngine.Random.Range(0, currentAllies.Count);
                modData.CastSpell.ResultAddBuff(this.spellTarget, currentAllies[rand], new EffectDefenseUp(), this.spellData, false, "buff", "buff", "sfx_duel_buff");
                this.DecrementCharge(modData.CastSpell);
            }
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAllyDefenseUpOnDamage(this);
    }
}
