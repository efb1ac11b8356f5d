/*
 * Removes all active buffs from the target. When there were any, it also sets debuff animations
 * and adds the purge visual before the base Select; with none, only the base Select runs.
 */
using System.Collections.Generic;

public class SpellCastPurgeAll : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        List<BaseEffect> buffs = target.CurrentBuffs.FindAll(x => x.IsActive());
        if (buffs.Count > 0)
        {
            foreach (BaseEffect effect in buffs)
            {
                ResultRemoveEffect(effect, true);
            }

            castAnimation = "debuffCast";
            targetAnimation = "hitDebuff";
            AddDamageEffect(target, "purge", "sfx_purge-spell-09");
        }
       
        base.Select(caster, target, data);
    }

    #endregion
}
