/// <summary>
/// Once the area damage resolves, the handler rolls the chance parameter once. On success it puts
/// to sleep every hero whose recorded result holds a spell-target health change. The handler is
/// subscribed on each Select and removes itself on its first call.
/// </summary>
public class SpellShootAoEDamageSleep : SpellShootAoEDamage
{
	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		OnStateChangeComplete += HandleStateChangeComplete;
		base.Select(caster, target, data);
	}

	void HandleStateChangeComplete(BaseCastable castable)
	{
        OnStateChangeComplete -= HandleStateChangeComplete;
		if (GeneralUtils.IsInRandomRange(0, 1, spellData.GetParam(CharacterDataManager.SpellParam.chance)))
		{
            foreach (var pair in castable.results)
            {
                Hero key = pair.Key;
                if (castable.results[key].Changes.Exists(x => x.HealthData != null && x.HealthData.HasHealthChange && x.IsSpellTarget))
                    castable.ResultAddDebuff(spellCaster, key, new EffectSleep(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
            }
		}
	}
}
