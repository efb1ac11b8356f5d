/// <summary>
/// While active, may block incoming effects whose data marks them as a Debuff, succeeding with the
/// chance parameter's odds and spending a charge per block.
/// </summary>
public class EffectImmuneDebuff : BaseEffect
{
	public EffectImmuneDebuff()
	{
		Statuses.Add(Status.ImmuneDebuff);
	}
	
	protected EffectImmuneDebuff(EffectImmuneDebuff other) : base(other) {}
	
	public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
	{
		if (!IsActive())
		{
			return false;
		}

		// The chance roll comes before the debuff test, so a random value is drawn for every
		// incoming effect, debuff or not.
		if (GeneralUtils.IsInRandomRange(0, 1, spellData.GetParam(CharacterDataManager.SpellParam.chance)) &&
		    effectToCheck.EffectData.Change == CharacterDataManager.Change.Debuff)
		{
		    DecrementCharge(castSpell);
		    return true;
		}
		return false;
	}
	
	public override BaseCastable Clone()
	{
		return new EffectImmuneDebuff(this);
	}
}
