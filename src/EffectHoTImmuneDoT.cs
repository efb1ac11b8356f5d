/// <summary>
/// EffectHoT variant that, while active, also blocks any effect carrying the DoT status, spending a
/// charge for each one it blocks.
/// </summary>
public class EffectHoTImmuneDoT : EffectHoT
{
	public EffectHoTImmuneDoT()
	{
	}
	
	protected EffectHoTImmuneDoT(EffectHoTImmuneDoT other) : base(other) {}
	
	public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
	{
		if (!IsActive())
		{
			return false;
		}

		if (effectToCheck.HasStatus(Status.DoT))
		{
		    DecrementCharge(castSpell);
		    return true;
		}
		return false;
	}
	
	public override BaseCastable Clone()
	{
		return new EffectHoTImmuneDoT(this);
	}
}
