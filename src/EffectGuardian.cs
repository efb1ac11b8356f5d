/// <summary>
/// Keeps its holder alive: any final damage that would reach or exceed current health is cut to
/// leave 1 health, and a charge is spent.
/// </summary>
public class EffectGuardian : BaseEffect
{
	public EffectGuardian()
	{
		Icon = "statusSecondChance";
		Statuses.Add(Status.Guardian);
	}
	
	protected EffectGuardian(EffectGuardian other) : base(other) {}
	
	public override bool AdjustFinalDamage(BaseCastable castSpell, ref float damage)
	{
		if (damage >= spellTarget.CurrentHealth)
		{
		    // For example, 120 damage against 50 health becomes 49.
		    damage = spellTarget.CurrentHealth - 1;
		    DecrementCharge(castSpell);
		    return true;
		}
		return false;
	}
	
	public override BaseCastable Clone()
	{
		return new EffectGuardian(this);
	}
}
