/*
 * Gives the target energy on each tick, using the amount spellData.AddParam yields from zero for
 * the energy parameter, applied after the base tick.
 */
using UnityEngine;

public class EffectHyper : BaseEffect 
{
	public EffectHyper()
	{
		Icon = "statusHyper";
		Statuses.Add(Status.Hyper);
	}
	
	protected EffectHyper(EffectHyper other) : base(other)
	{
	}
	
	public override void Tick()
	{
		base.Tick();
		
		int energy = 0; 
		
		//Add energy if buff.
		energy = (int)spellData.AddParam(energy, CharacterDataManager.SpellParam.energy);
		ResultEnergyChange(spellTarget, spellTarget, energy, true);
	}
	
	public override BaseCastable Clone()
	{
		return new EffectHyper(this);
	}
}
