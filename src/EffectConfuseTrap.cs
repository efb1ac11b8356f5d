/// <summary>
/// Trap status that, while active, turns a basic attack back on its attacker. When the holder takes
/// direct damage from a basic spell, it builds a ConfuseAttack spell from the common spell data,
/// owned by the attacker. It queues that spell on the attacking spell with the attacker as both
/// caster and target, then spends a charge.
/// </summary>
public class EffectConfuseTrap : BaseEffect
{
    public EffectConfuseTrap()
    {
        Icon = "statusTrap";
        Statuses.Add(Status.ConfuseTrap);
    }

    protected EffectConfuseTrap(EffectConfuseTrap other) : base(other)
    {
    }

    public override void OnTakenDirectDamage(Hero.HealthModifierData data)
    {
        if (!IsActive())
        {
            return;
        }

        if (data.CastSpell.spellData.IsBasic)
        {

            // The damage written below is this trap's own damage parameter, and the turn count is
            // its confuseTurn parameter.
            var confuseData = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell("ConfuseAttack");

            //Set params. 
            confuseData.Params[CharacterDataManager.SpellParam.damage] = spellData.Params[CharacterDataManager.SpellParam.damage]; //Damage similar to attacker.
            confuseData.Params[CharacterDataManager.SpellParam.turn] = spellData.Params[CharacterDataManager.SpellParam.confuseTurn]; //Confuse for n turns.

            Hero newAttacker = data.CastSpell.spellCaster;

            //Clone from newData.
            SpellCastConfuse spell = (SpellCastConfuse)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(confuseData, newAttacker);
            spell.castAnimation = string.Empty;

            //Make target attack self.
            data.CastSpell.EnqueueSelect(spell, newAttacker, newAttacker, confuseData);

            // Only basic attacks reach this point, so non-basic damage never uses up a charge.
            DecrementCharge(data.CastSpell);
        }
    }

    public override BaseCastable Clone()
    {
        return new EffectConfuseTrap(this);
    }
}
