/*
 * Gives the caster a no-miss effect and every other living ally an accuracy-up effect.
 */
using System.Collections.Generic;

public class PassiveChanceUpTeamAccuracyUp : PassiveBase
{
    public PassiveChanceUpTeamAccuracyUp()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // Apply the miss for this spell
        CharacterDataManager.SpellData missData = new CharacterDataManager.SpellData(data);
        // A copy of the data gets accuracyUp set to the chance string, so EffectNoMiss receives
        // the chance value under that parameter.
        missData.Params[CharacterDataManager.SpellParam.accuracyUp] = missData.Params[CharacterDataManager.SpellParam.chance];
        ResultAddPassive(caster, caster, new EffectNoMiss(), missData);

        // Give the effect to each ally
        foreach (Hero ally in MyHeroes(caster))
        {
            if (ally != caster)
            {
                EffectAccuracyUp eff = new EffectAccuracyUp();
                // The ally effects are recorded before base.Select, so the controller it adds is
                // given them.
                if (dependantEffects == null)
                    dependantEffects = new List<BaseEffect>();
                dependantEffects.Add(eff);
                ResultAddPassive(caster, ally, eff);
            }
        }

        base.Select(caster, target, data);
    }
}
