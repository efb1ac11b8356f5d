/// <summary>
/// Raises a hero's aim while the effect is active. The base class adjusts the aim bonus first, then
/// the aimUp parameter is added, and the query spends no charge.
/// </summary>
public class EffectAimUp : BaseEffect 
{
    public EffectAimUp() 
    {
        this.Icon = "statusAimUp";
        this.Statuses.Add(Status.AimUp);
    }

    protected EffectAimUp(EffectAimUp other) : 
        base(other)
    {
    }

    public override void AddBonusAim(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusAim(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.aimUp);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAimUp(this);
    }
}
