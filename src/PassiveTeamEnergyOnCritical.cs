/*
 * Gives every hero returned by MyHeroes(caster) its own EffectEnergyOnCritical passive, tracking
 * each in dependantEffects, then calls PassiveBase.Select.
 */
using System.Collections.Generic;

public class PassiveTeamEnergyOnCritical : PassiveBase
{
    public PassiveTeamEnergyOnCritical()
    {

    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        var heroes = MyHeroes(caster);
        foreach (var hero in heroes)
        {
            var dep = new EffectEnergyOnCritical();
            // The list is created on first use and never cleared here, so each Select appends one
            // entry per hero.
            if (dependantEffects == null)
            {
                dependantEffects = new List<BaseEffect>();
            }
            dependantEffects.Add(dep);
            ResultAddPassive(caster, hero, dep);
        }

        base.Select(caster, target, data);
    }
}
