/// <summary>
/// Melee spell that applies the caster's final attack to the target, passing damageExtra as extra
/// damage only when the target is stunned and 0 otherwise. The target must be non-null.
/// </summary>
public class SpellMeleeDamageAgainstStun : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        float extraDamage = 0;
        if (target.IsStun())
        {
            extraDamage = data.GetParam(CharacterDataManager.SpellParam.damageExtra);
        }
        var modDatas = caster.GetFinalAttack(this, target, extraDamage);
        foreach (var modData in modDatas)
        {
            ResultHealthChange(modData.Key, modData.Value, true);
        }
        base.Select(caster, target, data);
    }
}
