/*
 * Applies chance-based shot damage and rewards each critical entry with an evasion-up buff on the
 * caster, then continues in SpellShoot.
 */
using System.Collections.Generic;

public class SpellShootDamageChanceEvasionUp : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            Dictionary<Hero, Hero.HealthModifierData> finalAttack = caster.GetFinalAttack(this, target, 0, data.GetParam(CharacterDataManager.SpellParam.chance));
            foreach (var pair in finalAttack)
            {
                ResultHealthChange(pair.Key, pair.Value, true);
                // The check runs for each map entry, so several critical entries queue several
                // buffs on the caster.
                if (pair.Value.Type == Hero.HealthModifierType.Critical)
                {
                    ResultAddBuff(caster, caster, new EffectEvasionUp(), null, false, "buff", "buff", "sfx_duel_buff");
                }
            }
        }

        base.Select(caster, target, data);
    }
}
