/// <summary>
/// Raises the healing a hero receives while active. The base class adjusts the heal-receive bonus
/// first, then the healReceiveUp parameter is added, and each query spends one charge.
/// </summary>
public class EffectHealReceiveUp : BaseEffect 
{
    public EffectHealReceiveUp() 
    {
        this.Icon = "statusHealUp";
        this.Statuses.Add(Status.HealReceiveUp);
    }

    protected EffectHealReceiveUp(EffectHealReceiveUp other) : 
        base(other)
    {
    }

    public override void AddBonusHealReceive(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusHealReceive(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.healReceiveUp);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectHealReceiveUp(this);
    }
}
