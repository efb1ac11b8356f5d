/*
 * Applies the final attack to a living target and scales each damage delta when the caster's own
 * health sits inside a band. It then continues in SpellShoot.
 */
using System.Collections.Generic;

public class SpellShootDamageHealthMod : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            Dictionary<Hero, Hero.HealthModifierData> finalAttack = caster.GetFinalAttack(this, target);

            foreach (var pair in finalAttack)
            {
                // The band is inclusive, from healthMin times max health up to healthMax times max
                // health. For example, with max 100, a band of 0 to 0.5, health 40 and damageExtra
                // 0.5, a delta of 20 becomes (int)(20*1.5) = 30.
                if (caster.CurrentHealth <= data.GetParam(CharacterDataManager.SpellParam.healthMax) * caster.MaxHealth 
                    && caster.CurrentHealth >= data.GetParam(CharacterDataManager.SpellParam.healthMin) * caster.MaxHealth)
                {
                    pair.Value.Delta = (int)(pair.Value.Delta * (1 + data.GetParam(CharacterDataManager.SpellParam.damageExtra)));
                }

                ResultHealthChange(pair.Key, pair.Value, true);
            }
        }

        base.Select(caster, target, data);
    }
}
