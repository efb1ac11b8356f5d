/*
 * Melee spell that, for a living target, queues every health change from the caster's final
 * attack, then hands the same changes to OnHealthChangeComplete, an empty hook for subclasses,
 * before the melee Select.
 */
using System.Collections.Generic;

public class SpellMeleeDamage : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            var modDatas = caster.GetFinalAttack(this, target);
            foreach (var modData in modDatas)
            {
                ResultHealthChange(modData.Key, modData.Value, true);
            }
            OnHealthChangeComplete(modDatas);
        }
        base.Select(caster, target, data);
    }

    protected virtual void OnHealthChangeComplete(Dictionary<Hero, Hero.HealthModifierData> modDatas)
    {
    }
}
