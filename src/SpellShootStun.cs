/// <summary>
/// Queues a stun debuff on the target and then lets SpellShoot finish; this class records no damage
/// itself.
/// </summary>
public class SpellShootStun : SpellShoot
{
	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		ResultAddDebuff(caster, target, new EffectStun(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
		base.Select(caster, target, data);
	}
}
