/*
 * Applies chance-based shot damage and raises the caster's ready value on each critical entry,
 * then continues in SpellShoot.
 */
using System.Collections.Generic;

public class SpellShootDamageChanceReadyUp : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            Dictionary<Hero, Hero.HealthModifierData> finalAttack = caster.GetFinalAttack(this, target, 0, data.GetParam(CharacterDataManager.SpellParam.chance));
            foreach (var pair in finalAttack)
            {
                ResultHealthChange(pair.Key, pair.Value, true);
                if (pair.Value.Type == Hero.HealthModifierType.Critical)
                {
                    // The readyUp parameter is scaled by 100, so 0.25 becomes 25. It is applied
                    // once per critical entry and goes to spellCaster.
                    ResultReadyChange(spellCaster, data.GetParam(CharacterDataManager.SpellParam.readyUp) * 100, false);
                }
            }
        }

        base.Select(caster, target, data);
    }
}
