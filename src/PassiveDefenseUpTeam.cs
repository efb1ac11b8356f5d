/*
 * Gives every living hero on the caster's team an EffectDefenseUp. Each one is recorded in
 * dependantEffects so that base.Select adds a controller for them.
 */
using System.Collections.Generic;

public class PassiveDefenseUpTeam : PassiveBase
{
    public PassiveDefenseUpTeam()
        : base()
    {
    }

	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        foreach (Hero h in MyHeroes(caster))
        {
            EffectDefenseUp eff = new EffectDefenseUp();
            if (dependantEffects == null)
                dependantEffects = new List<BaseEffect>();
            dependantEffects.Add(eff);
            ResultAddPassive(caster, h, eff);
        }
        base.Select(caster, target, data);
	}
}
