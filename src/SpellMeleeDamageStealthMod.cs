/// <summary>
/// Melee spell whose final attack gets damageExtra as bonus damage only while the caster, not the
/// target, is in stealth; otherwise the bonus is 0.
/// </summary>
public class SpellMeleeDamageStealthMod : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        float bonusDamage = 0f;
        if (caster.IsStealth())
        {
            bonusDamage = data.GetParam(CharacterDataManager.SpellParam.damageExtra);
        }
        var modDatas = caster.GetFinalAttack(this, target, bonusDamage);
        foreach (var modData in modDatas)
        {
            ResultHealthChange(modData.Key, modData.Value, true);
        }
        base.Select(caster, target, data);
    }
}
