/*
 * Melee spell that damages a living target and then, on a roll against the chance parameter, heals
 * the caster by a share of the damage dealt.
 */
using System.Collections.Generic;

public class SpellMeleeDamageHeal : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        Dictionary<Hero, Hero.HealthModifierData> modDatas = null;
        int totalHealValue = 0;
        if (target != null && target.CurrentHealth > 0)
        {
            modDatas = caster.GetFinalAttack(this, target);
            foreach (var modData in modDatas)
            {
                ResultHealthChange(modData.Key, modData.Value, true);
                // The sum of the deltas is negated below to give a positive heal.
                totalHealValue += modData.Value.Delta;
            }
        }
        // modDatas stays null when the target is missing or dead, so no heal roll happens.
        if (modDatas != null && GeneralUtils.IsInRandomRange(0, 1, data.GetParam(CharacterDataManager.SpellParam.chance)))
        {
            // Deltas summing to −120 with heal 0.25 give (int)(120 × 0.25) = 30; the cast
            // truncates any fraction.
            var actualValue = (int)(-totalHealValue * data.GetParam(CharacterDataManager.SpellParam.heal));
            Hero.HealthModifierData modData = new Hero.HealthModifierData(caster, actualValue, Hero.HealthModifier.Heal, Hero.HealthModifierType.None, 1, 0, null);
            ResultHealthChange(caster, modData, true);
        }
        base.Select(caster, target, data);
    }
}
