/*
 * Applies the caster's final attack to a living target and records one health change for each hero
 * in the returned map, then continues in SpellShoot.
 */
using System.Collections.Generic;

public class SpellShootDamage : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // A null or dead target records no damage but still reaches base.Select.
        if (target != null && target.CurrentHealth > 0)
        {
            Dictionary<Hero, Hero.HealthModifierData> finalAttack = caster.GetFinalAttack(this, target);
            foreach (var pair in finalAttack)
            {
                ResultHealthChange(pair.Key, pair.Value, true);
            }
        }

        base.Select(caster, target, data);
    }
}
