/*
 * Adds damageExtra to the final attack when the target's health falls inside a band, records each
 * health change, then continues in SpellShoot.
 */
using System.Collections.Generic;

public class SpellShootDamageTargetHealthMod : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            float extraDamage = 0;
            // The band is inclusive, measured in fractions of the target's max health. For
            // example, with max 200, healthMin 0 and healthMax 0.3, any health from 0 to 60
            // qualifies, so a target at 50 takes the extra damage.
            if (target.CurrentHealth <= data.GetParam(CharacterDataManager.SpellParam.healthMax) * target.MaxHealth
                && target.CurrentHealth >= data.GetParam(CharacterDataManager.SpellParam.healthMin) * target.MaxHealth)
            {
                extraDamage = data.GetParam(CharacterDataManager.SpellParam.damageExtra);
            }

            Dictionary<Hero, Hero.HealthModifierData> finalAttack = caster.GetFinalAttack(this, target, extraDamage);
            foreach (var pair in finalAttack)
            {   
                ResultHealthChange(pair.Key, pair.Value, true);
            }
        }

        base.Select(caster, target, data);
    }
}
