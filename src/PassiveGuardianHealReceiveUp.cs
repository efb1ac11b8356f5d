/*
 * Offers each living ally other than the caster an EffectGuardianHealReceiveUp, but the first one
 * to apply cancels all the rest.
 */
using System.Collections.Generic;

public class PassiveGuardianHealReceiveUp : PassiveBase
{
    public PassiveGuardianHealReceiveUp()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        foreach (Hero h in MyHeroes(caster))
        {
            if ( h != caster)
            {
                EffectGuardianHealReceiveUp eff = new EffectGuardianHealReceiveUp();
                // Every copy is subscribed to OnApply and kept in dependantEffects, which
                // base.Select hands to the controller it adds.
                eff.OnApply += HandleEffectApplied;
                if (dependantEffects == null)
                    dependantEffects = new List<BaseEffect>();
                dependantEffects.Add(eff);
                ResultAddPassive(caster, h, eff);
            }
        }
        base.Select(caster, target, data);
    }

    private void HandleEffectApplied(BaseCastable castSpell, EffectGuardianHealReceiveUp effect)
    {
        // The applied effect is unhooked and kept. Every other copy is unhooked and removed
        // through the applying spell, and the list is then emptied, so later calls find nothing
        // left to cancel.
        effect.OnApply -= HandleEffectApplied;
        dependantEffects.Remove(effect);
        foreach (BaseEffect eff in dependantEffects)
        {
           EffectGuardianHealReceiveUp other = eff as EffectGuardianHealReceiveUp;
           other.OnApply -= HandleEffectApplied;
            castSpell.ResultRemoveEffect(other, false);
        }
        dependantEffects.Clear();
    }
}
