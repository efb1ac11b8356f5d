/*
 * Strips every active taunt buff from the target. When at least one was removed, it switches to
 * debuff animations and queues a purge visual. It then hands the same caster and target to the
 * regular damage spell's Select.
 */
using System.Collections.Generic;

public class SpellCastDamagePurgeTaunt : SpellCastDamage
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        List<BaseEffect> taunts = target.CurrentBuffs.FindAll(x => x.IsActive() && x.HasStatus(BaseCastable.Status.Taunt));

        if (taunts.Count > 0)
        {
            foreach (BaseEffect effect in taunts)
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
