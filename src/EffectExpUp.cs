/// <summary>
/// Marks its holder with the ExpUp status, with no icon or other behaviour.
/// </summary>
public class EffectExpUp : BaseEffect
{
	public EffectExpUp() 
	{
		Statuses.Add(Status.ExpUp);
	}
	
	protected EffectExpUp(EffectExpUp other) : base(other) {}
	
	public override BaseCastable Clone()
	{
		return new EffectExpUp(this);
	}
}
