/// <summary>
/// While active, makes its holder immune to any effect carrying the Isolate status, spending a
/// charge for each effect it blocks.
/// </summary>
public class EffectImmuneIsolate : BaseEffect
{
	public EffectImmuneIsolate()
	{
		Statuses.Add(Status.ImmuneIsolate);
	}
	
	protected EffectImmuneIsolate(EffectImmuneIsolate other) : base(other) {}
	
	public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
	{
		if (!IsActive())
		{
			return false;
		}

		if (effectToCheck.HasStatus(Status.Isolate))
		{
		    DecrementCharge(castSpell);
		    return true;
		}
		return false;
	}
	
	public override BaseCastable Clone()
	{
		return new EffectImmuneIsolate(this);
	}
}
