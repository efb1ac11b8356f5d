using UnityEngine;

public class EffectCritical : BaseEffect 
{
	public EffectCritical()
	{
		Icon = "statusAimUp";
		Statuses.Add(Status.Critical);
	}
	
	protected EffectCritical(EffectCritical other) : base(other)
	{
	}
	
	public override void SetCritBuff(BaseCastable castSpell, ref float bonus)
	{
		if (!IsActive())
		{
			return;
		}

		float critParam = spellData.GetParam(CharacterDataManager.SpellParam.critTo);

		//Critical takes into account priority. If current buff is greater than ours, skip.
		if (bonus < critParam)
		{
			bonus = critParam;
		}
	}
	
	public override BaseCastable Clone()
	{
		return new EffectCritical(this);
	}
}
