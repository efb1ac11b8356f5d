/// <summary>
/// EffectHoT variant that, while active, also makes its holder immune to any effect carrying the
/// Confuse status, spending a charge for each effect it blocks.
/// </summary>
public class EffectHoTImmuneConfuse : EffectHoT
{
	public EffectHoTImmuneConfuse()
	{
	}
	
	protected EffectHoTImmuneConfuse(EffectHoTImmuneConfuse other) : base(other) {}
	
	public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
	{
		if (!IsActive())
		{
			return false;
		}

		if (effectToCheck.HasStatus(Status.Confuse))
		{
		    DecrementCharge(castSpell);
		    return true;
		}
		return false;
	}
	
	public override BaseCastable Clone()
	{
		return new EffectHoTImmuneConfuse(this);
	}
}
