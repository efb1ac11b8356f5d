/// <summary>
/// Lowers the holder's speed while active: the base adjustment runs first, then the speedDown
/// parameter is subtracted from the running bonus. An inactive instance passes the bonus through
/// unchanged and spends no charge.
/// </summary>
public class EffectSpeedDown : BaseEffect 
{
    public EffectSpeedDown() 
    {
        this.Icon = "statusSpdDown";
        this.Statuses.Add(Status.SpeedDown);
    }

    protected EffectSpeedDown(EffectSpeedDown other) : 
        base(other)
    {
    }

    public override void AddBonusSpeed(ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusSpeed(ref bonus);
            bonus = this.spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.speedDown);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectSpeedDown(this);
    }
}
