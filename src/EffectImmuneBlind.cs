/// <summary>
/// While active, makes its holder immune to any effect carrying the Blind status, spending a charge
/// for each effect blocked.
/// </summary>
public class EffectImmuneBlind : BaseEffect
{
	public EffectImmuneBlind()
	{
		Statuses.Add(Status.ImmuneBlind);
	}
	
	protected EffectImmuneBlind(EffectImmuneBlind other) : base(other) {}

	public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
	{
		if (!IsActive())
		{
			return false;
		}

		if (effectToCheck.HasStatus(Status.Blind))
		{
		    DecrementCharge(castSpell);
		    return true;
		}
		return false;
	}
	
	public override BaseCastable Clone()
	{
		return new EffectImmuneBlind(this);
	}
}
