/// <summary>
/// Weakens attack, defense and speed together while active. Each stat bonus first takes the base
/// adjustment, then has that stat's own spell parameter subtracted. Attack and defense lookups each
/// spend a charge, so the effect wears down as those stats are queried. Speed lookups spend none.
/// </summary>
public class EffectTripleDown : BaseEffect
{
    public EffectTripleDown()
    {
        this.Icon = "statusAtkDown";
        this.Statuses.Add(Status.AttackDown);
        this.Statuses.Add(Status.DefenseDown);
        this.Statuses.Add(Status.SpeedDown);
    }
    
    protected EffectTripleDown(EffectTripleDown other) : 
        base(other)
    {
    }

    public override void AddBonusAttack(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
        {
            return;
        }
        base.AddBonusAttack(castSpell, ref bonus);
        bonus = spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.attackDown);
        // The charge is spent only after the reduction is applied, so the query that uses the
        // final charge is still reduced.
        DecrementCharge(castSpell);
    }

    public override void AddBonusDefense(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
        {
            return;
        }
        base.AddBonusDefense(castSpell, ref bonus);
        bonus = spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.defenseDown);
        // Defense queries draw on the same charge pool as attack, so the two together deplete it.
        DecrementCharge(castSpell);
    }

    /// <summary>
    /// Speed reads spend no charge, so the speed reduction lasts until attack or defense queries
    /// use up the charges.
    /// </summary>
    public override void AddBonusSpeed(ref float bonus)
    {
        if (!IsActive())
        {
            return;
        }
        base.AddBonusSpeed(ref bonus);
        bonus = spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.speedDown);
    }

    public override BaseCastable Clone()
    {
        return new EffectTripleDown(this);
    }
}
