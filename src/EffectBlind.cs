/// <summary>
/// Blind status: while active, it lowers the accuracy bonus passed to AddBonusAccuracy by the
/// accuracyDown parameter and then spends a charge.
/// </summary>
public class EffectBlind : BaseEffect
{
    public EffectBlind()
    {
        Icon = "statusBlind";
        Statuses.Add(Status.Blind);
    }

    protected EffectBlind(EffectBlind other) : base(other)
    {
    }

    public override void AddBonusAccuracy(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
        {
            return;
        }

        // The base adjustment runs first, so the accuracyDown deduction applies to its result.
        base.AddBonusAccuracy(castSpell, ref bonus);
        //Deduct
        bonus = spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.accuracyDown);
        DecrementCharge(castSpell);
    }

    public override BaseCastable Clone()
    {
        return new EffectBlind(this);
    }
}
