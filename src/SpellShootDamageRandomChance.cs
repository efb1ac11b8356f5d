/*
 * Rolls the chance parameter; on a miss it passes a null target, so SpellShootDamage records no
 * damage.
 */
using System.Linq;

public class SpellShootDamageRandomChance : SpellShootDamage
{
	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		if (GeneralUtils.IsInRandomRange(0, 1, data.GetParam(CharacterDataManager.SpellParam.chance)))
			base.Select(caster, target, data);
		else
			base.Select(caster, null, data);
	}
}
