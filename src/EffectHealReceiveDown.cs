/// <summary>
/// Lowers the healing a hero receives while active. The base class adjusts the heal-receive bonus
/// first, then the healReceiveDown parameter is subtracted, and each query spends one charge.
/// </summary>
public class EffectHealReceiveDown : BaseEffect 
{
    public EffectHealReceiveDown() 
    {
        this.Icon = "statusHealDown";
        this.Statuses.Add(Status.HealReceiveDown);
    }

    protected EffectHealReceiveDown(EffectHealReceiveDown other) : 
        base(other)
    {
    }

    public override void AddBonusHealReceive(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusHealReceive(castSpell, ref bonus);
            bonus = this.spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.healReceiveDown);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectHealReceiveDown(this);
    }
}
