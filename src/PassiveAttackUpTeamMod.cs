/*
 * Gives the target one EffectAttackUp per living teammate. The caster gets an
 * EffectAttackUpTeamMod holding the map from each teammate to its buff.
 */
using System.Collections.Generic;

public class PassiveAttackUpTeamMod : PassiveBase
{
    public PassiveAttackUpTeamMod()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        Dictionary<Hero, EffectAttackUp> buffsFromAlly = new Dictionary<Hero, EffectAttackUp>();
        foreach (Hero ally in target.CurrentTeam.Heroes)
        {
            // The target itself and fallen allies are skipped: with three living heroes, the
            // target gets two attack-up effects, keyed by the other two heroes.
            if (ally != target &&
                ally.CurrentHealth > 0)
            {
                EffectAttackUp eff = new EffectAttackUp();
                buffsFromAlly[ally] = eff;
                ResultAddPassive(target, target, eff);
            }
        }

        EffectAttackUpTeamMod mod = new EffectAttackUpTeamMod();
        mod.BuffsFromAlly = buffsFromAlly;

        ResultAddPassive(caster, caster, mod);
        base.Select(caster, target, data);
    }
}
