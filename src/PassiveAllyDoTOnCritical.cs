/*
 * Selecting the passive gives each hero returned by MyHeroes(caster) a new critical DoT effect and
 * records each one in dependantEffects.
 */
using System.Collections.Generic;

public class PassiveAllyDoTOnCritical : PassiveBase
{
    public PassiveAllyDoTOnCritical()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // Give each other ally the critical DoT effect
        foreach (Hero h in MyHeroes(caster))
        {
            EffectDoTOnCritical eff = new EffectDoTOnCritical();
            // The list is created only when missing, so effects from earlier selects stay
            // alongside new ones.
            if (dependantEffects == null)
                dependantEffects = new List<BaseEffect>();
            dependantEffects.Add(eff);
            ResultAddPassive(caster, h, eff);
        }

        base.Select(caster, target, data);
    }
}
