/// <summary>
/// Mark status that, while active, may trigger an energy change between the attacker and the marked
/// hero whenever the marked hero takes direct damage from a basic spell.
/// </summary>
public class EffectFoxMark : BaseEffect 
{
	public EffectFoxMark()
	{
		Icon = "statusMarked";
		Statuses.Add(Status.FoxMark);
	}
	
	protected EffectFoxMark(EffectFoxMark other) : base(other)
	{
	}
	
	public override void OnTakenDirectDamage(Hero.HealthModifierData data)
	{
		if (!IsActive())
		{
			return;
		}

		if (data.CastSpell.spellData.IsBasic && GeneralUtils.IsInRandomRange(0, 1, spellData.GetParam(CharacterDataManager.SpellParam.chance)))
		{
			float energy = spellData.GetParam(CharacterDataManager.SpellParam.energy);
			// The energy parameter is truncated and then reduced by 2, so 3.7 gives a delta of 1
			// and 1 gives -1.
			int delta = (int)energy - 2;
			data.CastSpell.ResultEnergyChange(data.CastSpell.spellCaster, spellTarget, delta, false);
			DecrementCharge(data.CastSpell);
		}
	}
		
	public override BaseCastable Clone()
	{
	    return new EffectFoxMark(this);
	}
}
