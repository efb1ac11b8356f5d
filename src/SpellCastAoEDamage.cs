/*
 * Hits every hero on the opposing team from DuelManager, recording a health change and a debuff
 * damage effect for each attack result.
 */
using System.Collections.Generic;
using System.Linq;

public class SpellCastAoEDamage : SpellCast
{
    public SpellCastAoEDamage()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        targetAnimation = "hit";
        Team otherTeam = DuelManager.Instance.OtherTeam(caster.CurrentTeam);
        // GetFinalAttacks receives the whole enemy roster; the target argument plays no part in
        // the damage.
        Dictionary<Hero, Hero.HealthModifierData> results = caster.GetFinalAttacks(this, otherTeam.Heroes.ToList());
        foreach (KeyValuePair<Hero, Hero.HealthModifierData> keyValue in results)
        {
            ResultHealthChange(keyValue.Key, keyValue.Value, true);
            AddDamageEffect(keyValue.Key, "debuff", string.Empty);
        }
        base.Select(caster, target, data);
    }
}
