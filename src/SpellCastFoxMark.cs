/*
 * Moves the caster's fox mark onto the target. Any FoxMark debuffs this caster placed on heroes of
 * the target's team are removed first, then a fresh mark goes on the target.
 */
using System.Collections.Generic;



public class SpellCastFoxMark : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";

        foreach (var item in target.CurrentTeam.Heroes)
        {
            // Unlike the other filters here, this one doesn't check IsActive, so inactive marks
            // from this caster are removed too.
            List<BaseEffect> existingMarks = item.CurrentDebuffs.FindAll(x => x.spellCaster == caster && x.HasStatus(BaseCastable.Status.FoxMark));
            foreach (var markItem in existingMarks)
            {
                ResultRemoveEffect(markItem, false);
            }
        }

        ResultAddDebuff(caster, target, new EffectFoxMark(), null, true, "markHunt", "buff", "sfx_onthehunt-spell-08", true);

        base.Select(caster, target, data);
    }
    #endregion
}
