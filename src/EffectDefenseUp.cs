/// <summary>
/// Raises defense while active. The base class adjusts the defense bonus first, then the defenseUp
/// parameter is added, and each defense-bonus query spends one charge.
/// </summary>
public class EffectDefenseUp : BaseEffect 
{
    public EffectDefenseUp() 
    {
        this.Icon = "statusDefUp";
        this.Statuses.Add(Status.DefenseUp);
    }

    protected EffectDefenseUp(EffectDefenseUp other) : 
        base(other)
    {
    }

    public override void AddBonusDefense(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusDefense(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.defenseUp);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectDefenseUp(this);
    }
}
