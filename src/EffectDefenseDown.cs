/// <summary>
/// Lowers defense while active. The base class adjusts the defense bonus first, then the
/// defenseDown parameter is subtracted, and each defense-bonus query spends one charge.
/// </summary>
public class EffectDefenseDown : BaseEffect 
{
    public EffectDefenseDown() 
    {
        this.Icon = "statusDefDown";
        this.Statuses.Add(Status.DefenseDown);
    }

    protected EffectDefenseDown(EffectDefenseDown other) : 
        base(other)
    {
    }

    public override void AddBonusDefense(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusDefense(castSpell, ref bonus);
            bonus = this.spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.defenseDown);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectDefenseDown(this);
    }
}
