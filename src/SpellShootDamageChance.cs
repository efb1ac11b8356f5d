/*
 * Works like plain shot damage, but passes the chance parameter as the fourth GetFinalAttack
 * argument with zero extra damage. It records each health change and then continues in SpellShoot.
 */
using System.Collections.Generic;

public class SpellShootDamageChance : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // A null or dead target skips the attack.
        if (target != null && target.CurrentHealth > 0)
        {
            Dictionary<Hero, Hero.HealthModifierData> finalAttack = caster.GetFinalAttack(this, target, 0, data.GetParam(CharacterDataManager.SpellParam.chance));
            foreach (var pair in finalAttack)
            {
                ResultHealthChange(pair.Key, pair.Value, true);
            }
        }

        base.Select(caster, target, data);
    }
}
