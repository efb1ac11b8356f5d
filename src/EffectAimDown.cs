/// <summary>
/// Lowers a hero's aim while the effect is active. The base class adjusts the aim bonus first, then
/// the aimDown parameter is subtracted from the running total, and the query spends no charge.
/// </summary>
public class EffectAimDown : BaseEffect 
{
    public EffectAimDown() 
    {
        this.Icon = "statusAimDown";
        this.Statuses.Add(Status.AimDown);
    }

    protected EffectAimDown(EffectAimDown other) : 
        base(other)
    {
    }

    public override void AddBonusAim(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusAim(castSpell, ref bonus);
            bonus = this.spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.aimDown);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAimDown(this);
    }
}
