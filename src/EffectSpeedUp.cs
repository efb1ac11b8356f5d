/// <summary>
/// Raises speed while active. The base class adjusts the speed bonus first, then the speedUp
/// parameter is added. This query takes no cast spell and spends no charge.
/// </summary>
public class EffectSpeedUp : BaseEffect 
{
    public EffectSpeedUp() 
    {
        this.Icon = "statusSpdUp";
        this.Statuses.Add(Status.SpeedUp);
    }

    protected EffectSpeedUp(EffectSpeedUp other) : 
        base(other)
    {
    }

    public override void AddBonusSpeed(ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusSpeed(ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.speedUp);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectSpeedUp(this);
    }
}
