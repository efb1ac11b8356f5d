/*
 * Removes the target's DoT debuffs, active or not, then grants a buff of type EffectHoTImmuneDoT,
 * using buff animations throughout.
 */
using System.Collections.Generic;

public class SpellCastHoTCleanseDoTImmuneDoT : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        List<BaseEffect> dots = target.CurrentDebuffs.FindAll(x => x.HasStatus(BaseCastable.Status.DoT));
        foreach (BaseEffect effect in dots)
        {
            ResultRemoveEffect(effect, true);
        }

        // The buff is added after the removals, so its result follows theirs.
        ResultAddBuff(caster, target, new EffectHoTImmuneDoT(), null, true, "buff", "buff", "sfx_duel_buff");
        base.Select(caster, target, data);
    }

    #endregion
}
