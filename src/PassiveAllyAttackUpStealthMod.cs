/*
 * Gives every living hero on the caster's team, the caster included, its own
 * EffectAttackUpStealthMod.
 */
using System.Collections.Generic;

public class PassiveAllyAttackUpStealthMod : PassiveBase
{
    public PassiveAllyAttackUpStealthMod()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        foreach (Hero h in MyHeroes(caster))
        {
            EffectAttackUpStealthMod eff = new EffectAttackUpStealthMod();
            // Each effect is recorded in dependantEffects before base.Select, which then adds a
            // controller for the recorded effects.
            if (dependantEffects == null)
                dependantEffects = new List<BaseEffect>();
            dependantEffects.Add(eff);
            ResultAddPassive(caster, h, eff);
        }
        base.Select(caster, target, data);
    }
}
