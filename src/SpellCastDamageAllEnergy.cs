/*
 * Attacks the target with bonus damage scaled by the team's energy, recording health changes but
 * adding no damage effect.
 */
using System.Collections.Generic;

public class SpellCastDamageAllEnergy : SpellCast
{
    public SpellCastDamageAllEnergy()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        targetAnimation = "hit";
        if (target != null)
        {
            // Each energy point beyond the first adds one damage param: Energy 3 with damage 0.5
            // gives a bonus of 1.0, and Energy 1 gives 0.
            float bonus = (caster.CurrentTeam.Energy - 1) * data.GetParam(CharacterDataManager.SpellParam.damage);
            Dictionary<Hero, Hero.HealthModifierData> results = caster.GetFinalAttack(this, target, bonus);
            foreach (KeyValuePair<Hero, Hero.HealthModifierData> keyValue in results)
            {
                ResultHealthChange(keyValue.Key, keyValue.Value, true);
            }
        }
        base.Select(caster, target, data);
    }
}
