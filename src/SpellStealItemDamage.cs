/*
 * Stealing spell that records a health change and a damage effect for each hero hit, then runs the
 * base selection.
 */
using System.Collections.Generic;

public class SpellStealItemDamage : SpellStealItem
{
	public SpellStealItemDamage()
	{
	}

	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		// With a null target no damage is recorded, but base.Select still runs.
		if (target != null)
		{
			Dictionary<Hero, Hero.HealthModifierData> modifiers = caster.GetFinalAttack(this, target);
			foreach (KeyValuePair<Hero, Hero.HealthModifierData> hit in modifiers)
			{
				ResultHealthChange(hit.Key, hit.Value);
				AddDamageEffect(hit.Key, "debuff");
			}
		}

		base.Select(caster, target, data);
	}
}
