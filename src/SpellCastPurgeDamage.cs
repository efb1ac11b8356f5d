/*
 * Strips all active buffs and debuffs from the target and counts them. It then attacks with a
 * damage boost that grows with that count and adds the purge visual.
 */
using System.Collections.Generic;

public class SpellCastPurgeDamage : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // Remove all buffs and debuffs
        int boost = 0;

        foreach (BaseEffect buff in target.CurrentBuffs)
        {
            if (buff.IsActive())
            {
                ResultRemoveEffect(buff, true);
                boost++;
            }
        }

        foreach (BaseEffect debuff in target.CurrentDebuffs)
        {
            if (debuff.IsActive())
            {
                ResultRemoveEffect(debuff, true);
                boost++;
            }
        }

        targetAnimation = "hit";

        // For example, two buffs and one debuff with a damageExtra of 0.2 give a boost of 0.6.
        // With nothing removed the boost is 0 and the attack still lands.
        float damageBoost = boost * data.GetParam(CharacterDataManager.SpellParam.damageExtra);
        Dictionary<Hero, Hero.HealthModifierData> modifiers = caster.GetFinalAttack(this, target, damageBoost);
        // Each hero in the returned map gets its own health change.
        foreach (var item in modifiers)
        {
            ResultHealthChange(item.Key, item.Value, true);
        }
        AddDamageEffect(target, "purge", "sfx_purge-spell-09");

        base.Select(caster, target, data);
    }

    #endregion
}
