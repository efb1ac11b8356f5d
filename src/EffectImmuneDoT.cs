/// <summary>
/// While active, makes its holder immune to any effect carrying the DoT status, spending a charge
/// for each effect it blocks.
/// </summary>
public class EffectImmuneDoT : BaseEffect
{
	public EffectImmuneDoT()
	{
		Statuses.Add(Status.ImmuneDoT);
	}
	
	protected EffectImmuneDoT(EffectImmuneDoT other) : base(other) {}
	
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
		return new EffectImmuneDoT(this);
	}
}
