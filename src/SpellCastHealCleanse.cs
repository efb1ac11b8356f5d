/*
 * On a successful roll against the chance param, removes every active debuff from the target, then
 * falls through to the plain heal.
 */
using System.Collections.Generic;

public class SpellCastHealCleanse : SpellCastHeal
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
		if (GeneralUtils.IsInRandomRange(0.0f, 1.0f, data.GetParam(CharacterDataManager.SpellParam.chance)))
        {
			List<BaseEffect> effects = target.CurrentDebuffs.FindAll(x => x.IsActive());
            foreach (BaseEffect effect in effects)
            {
                ResultRemoveEffect(effect, true);
            }
        }
        // The removal results are recorded before the heal result, because the heal runs in
        // base.Select.
        base.Select(caster, target, data);
    }

    #endregion
}
