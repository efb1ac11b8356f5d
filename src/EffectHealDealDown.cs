/// <summary>
/// Lowers the healing a hero deals while active. The base class adjusts the heal-deal bonus first,
/// then the healDealDown parameter is subtracted, and each query spends one charge.
/// </summary>
public class EffectHealDealDown : BaseEffect 
{
    public EffectHealDealDown() 
    {
        this.Icon = "statusHealDown";
        this.Statuses.Add(Status.HealDealDown);
    }

    protected EffectHealDealDown(EffectHealDealDown other) : 
        base(other)
    {
    }

    public override void AddBonusHealDeal(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusHealDeal(castSpell, ref bonus);
            bonus = this.spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.healDealDown);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectHealDealDown(this);
    }
}
