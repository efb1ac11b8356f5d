/// <summary>
/// While active, makes its holder immune to any effect carrying the Silence status, spending a
/// charge for each effect it blocks.
/// </summary>
public class EffectImmuneSilence : BaseEffect
{
	public EffectImmuneSilence()
	{
		Statuses.Add(Status.ImmuneSilence);
	}
	
	protected EffectImmuneSilence(EffectImmuneSilence other) : base(other) {}

	public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
	{
		if (!IsActive())
		{
			return false;
		}

		if (effectToCheck.HasStatus(Status.Silence))
		{
		    DecrementCharge(castSpell);
		    return true;
		}
		return false;
	}
	
	public override BaseCastable Clone()
	{
		return new EffectImmuneSilence(this);
	}
}
