/// <summary>
/// Once the shot damage resolves, the handler removes itself, rolls the chance parameter and on
/// success puts spellTarget to sleep, whether or not the shot hit.
/// </summary>
public class SpellShootDamageSleep : SpellShootDamage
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
			castable.ResultAddDebuff(spellCaster, spellTarget, new EffectSleep(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
	}
}
