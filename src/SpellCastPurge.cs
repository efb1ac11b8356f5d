/*
 * Removes one randomly chosen active buff from the target. Only when there was one does it switch
 * to debuff animations and add the purge visual.
 */
using System;
using System.Collections.Generic;

public class SpellCastPurge : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        List<BaseEffect> buffs = target.CurrentBuffs.FindAll(x => x.IsActive());
        if (buffs.Count > 0)
        {
            // The integer Range excludes its upper bound, so the index stays within 0 to Count -
            // 1.
            int index = UnityEngine.Random.Range(0, buffs.Count);
            ResultRemoveEffect(buffs[index], true);

            castAnimation = "debuffCast";
            targetAnimation = "hitDebuff";
            AddDamageEffect(target, "purge", "sfx_purge-spell-09");
        }

        base.Select(caster, target, data);
    }

    #endregion
}
