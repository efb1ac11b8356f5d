/*
 * Attacks the single chosen target through GetFinalAttack and records, for each returned hero, a
 * health change and a debuff damage effect.
 */
using System.Collections.Generic;

public class SpellCastDamage : SpellCast
{
    public SpellCastDamage()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        targetAnimation = "hit";
        // With a null target nothing is attacked, and only SpellCast.Select runs.
        if (target != null)
        {
            Dictionary<Hero, Hero.HealthModifierData> results = caster.GetFinalAttack(this, target);
            foreach (KeyValuePair<Hero, Hero.HealthModifierData> keyValue in results)
            {
                ResultHealthChange(keyValue.Key, keyValue.Value, true);
                AddDamageEffect(keyValue.Key, "debuff", string.Empty);
            }
        }
        base.Select(caster, target, data);
    }
}
