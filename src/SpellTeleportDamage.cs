/*
 * Teleport attack that adds damage: it records each hero's health change from the caster's final
 * attack, then runs the teleport selection.
 */
using System.Collections.Generic;

public class SpellTeleportDamage : SpellTeleport
{
	public SpellTeleportDamage()
	{
	}

	/// <summary>
	/// Results are recorded before base.Select, whose loop over results checks for health changes
	/// to add hit particles.
	/// </summary>
	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		targetAnimation = "hit";

		if (target != null)
		{
			Dictionary<Hero, Hero.HealthModifierData> modifiers = caster.GetFinalAttack(this, target);
			foreach (KeyValuePair<Hero, Hero.HealthModifierData> hit in modifiers)
			{
				ResultHealthChange(hit.Key, hit.Value);
			}
		}

		base.Select(caster, target, data);
	}
}
