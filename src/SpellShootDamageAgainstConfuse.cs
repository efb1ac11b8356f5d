/// <summary>
/// Passes damageExtra into the final attack when the target is confused, records each health
/// change, then continues in SpellMelee. The target must be non-null.
/// </summary>
public class SpellShootDamageAgainstConfuse : SpellMelee
{
	public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
	{
		float extraDamage = 0;
		if (target.IsConfuse())
			extraDamage = data.GetParam(CharacterDataManager.SpellParam.damageExtra);

		var finalAttack = caster.GetFinalAttack(this, target, extraDamage);
        foreach (var pair in finalAttack)
        {
            ResultHealthChange(pair.Key, pair.Value, true);
        }

		base.Select(caster, target, data);
	}
}
