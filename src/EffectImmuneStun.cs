/// <summary>
/// Lets its holder shrug off Stun. While it is active, any effect carrying the Stun status is
/// reported as blocked and costs one charge. When inactive, or for other effects, it answers false.
/// </summary>
public class EffectImmuneStun : BaseEffect
{
    public EffectImmuneStun()
    {
        Statuses.Add(BaseCastable.Status.ImmuneStun);
    }

    protected EffectImmuneStun(EffectImmuneStun other) : base(other)
    {
    }

    #region Callback handlers

    public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
    {
        if (!IsActive())
            return false;

        if (effectToCheck.HasStatus(BaseCastable.Status.Stun))
        {
            DecrementCharge(castSpell);
            return true;
        }
        return false;
    }

    #endregion

    public override BaseCastable Clone()
    {
        return new EffectImmuneStun(this);
    }
}
