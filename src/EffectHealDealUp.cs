/// <summary>
/// Raises the healing a hero deals while active. The base class adjusts the heal-deal bonus first,
/// then the healDealUp parameter is added, and each query spends one charge.
/// </summary>
public class EffectHealDealUp : BaseEffect 
{
    public EffectHealDealUp() 
    {
        this.Icon = "statusHealUp";
        this.Statuses.Add(Status.HealDealUp);
    }

    protected EffectHealDealUp(EffectHealDealUp other) : 
        base(other)
    {
    }

    public override void AddBonusHealDeal(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusHealDeal(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.healDealUp);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectHealDealUp(this);
    }
}
