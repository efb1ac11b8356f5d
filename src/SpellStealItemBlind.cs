/// <summary>
/// Stealing spell that sets the hit-debuff target animation and queues a blind debuff result before
/// running the base steal selection.
/// </summary>
public class SpellStealItemBlind : SpellStealItem
{
	public SpellStealItemBlind()
	{
	}

	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		targetAnimation = "hitDebuff";

		ResultAddDebuff(caster, target, new EffectBlind(), null, true, "debuff", "buff", "sfx_duel_debuf", true);

		base.Select(caster, target, data);
	}
}
