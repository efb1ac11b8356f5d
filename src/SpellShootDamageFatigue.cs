/// <summary>
/// Queues a fatigue debuff on the target before SpellShootDamage records the shot's damage.
/// </summary>
public class SpellShootDamageFatigue : SpellShootDamage
{
	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		ResultAddDebuff(caster, target, new EffectFatigue(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
		base.Select(caster, target, data);
	}
}
