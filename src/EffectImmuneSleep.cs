/// <summary>
/// Lets its holder shrug off Sleep. While it is active, any effect carrying the Sleep status is
/// reported as blocked and spends one charge. An inactive immunity, or any other effect, gets
/// false.
/// </summary>
public class EffectImmuneSleep : BaseEffect
{
    public EffectImmuneSleep()
    {
        Statuses.Add(BaseCastable.Status.ImmuneSleep);
    }

    protected EffectImmuneSleep(EffectImmuneSleep other) : base(other)
    {
    }

    #region Callback handlers

    public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
    {
        if (!IsActive())
            return false;

        if (effectToCheck.HasStatus(BaseCastable.Status.Sleep))
        {
            DecrementCharge(castSpell);
            return true;
        }
        return false;
    }

    #endregion

    public override BaseCastable Clone()
    {
        return new EffectImmuneSleep(this);
    }
}
