/// <summary>
/// Raises a hero's accuracy while the effect is active. The base class adjusts the accuracy bonus
/// first, then the spell data's accuracyUp parameter is added to the running total, and no charge
/// is spent.
/// </summary>
public class EffectAccuracyUp : BaseEffect 
{
    public EffectAccuracyUp() 
    {
        this.Icon = "statusAimUp";
        this.Statuses.Add(Status.AccuracyUp);
    }

    protected EffectAccuracyUp(EffectAccuracyUp other) : 
        base(other)
    {
    }

    public override void AddBonusAccuracy(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusAccuracy(castSpell, ref bonus);
            bonus = this.spellData.AddParam(bonus, CharacterDataManager.SpellParam.accuracyUp);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAccuracyUp(this);
    }
}
