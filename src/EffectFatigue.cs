/// <summary>
/// Drains the target's energy on each tick by negating the amount spellData.AddParam yields from
/// zero for the energy parameter, after the base tick has run.
/// </summary>
public class EffectFatigue : BaseEffect 
{
	public EffectFatigue()
	{
		Icon = "statusExhaust";
		Statuses.Add(Status.Fatigue);
	}
	
	protected EffectFatigue(EffectFatigue other) : base(other)
	{
	}
	
	public override void Tick()
	{
		base.Tick();

		int energy = 0; 
		
		//Minus energy if debuff.
		energy = -(int)spellData.AddParam(energy, CharacterDataManager.SpellParam.energy);
		ResultEnergyChange(spellTarget, spellTarget, energy, true);
	}
	
	public override BaseCastable Clone()
	{
	    return new EffectFatigue(this);
	}
}
