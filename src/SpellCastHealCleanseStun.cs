/*
 * Removes every active stun debuff from the target with no chance roll, then runs the plain heal,
 * so the cleanse results come before the heal result.
 */
using System.Collections.Generic;

public class SpellCastHealCleanseStun : SpellCastHeal
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    { 
        List<BaseEffect> stuns = target.CurrentDebuffs.FindAll(x => x.IsActive() && x.HasStatus(BaseCastable.Status.Stun));
        foreach (BaseEffect effect in stuns)
        {
            ResultRemoveEffect(effect, true);
        }

        base.Select(caster, target, data);
    }

    #endregion
}
