/// <summary>
/// Melee spell that applies the caster's final attack with the spell's chance parameter, adding
/// damageExtra when a current zone exists and the spell's zone string contains that zone's Zone
/// value. With no zone the extra stays 0. The zone test reads the spellData field, while the damage
/// values read the data argument.
/// </summary>
public class SpellMeleeDamageAgainstZone : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        float extraDamage = 0;
        if (BanditsSingleton<GameManager>.Instance.Zone != null &&  
            spellData.GetParamStr(CharacterDataManager.SpellParam.zone).Contains(BanditsSingleton<GameManager>.Instance.Zone.Zone))
        {
            extraDamage = data.GetParam(CharacterDataManager.SpellParam.damageExtra);
        }

        var modDatas = caster.GetFinalAttack(this, target, extraDamage, data.GetParam(CharacterDataManager.SpellParam.chance));
        foreach (var modData in modDatas)
        {
            ResultHealthChange(modData.Key, modData.Value, true);
        }
        base.Select(caster, target, data);
    }
}
