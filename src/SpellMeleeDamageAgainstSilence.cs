/// <summary>
/// Melee spell that lowers the target's ready value by readyDown × 100 (0.2 gives −20), then
/// applies the caster's final attack, adding damageExtra only when the target is silenced. The
/// target is read without a null check.
/// </summary>
public class SpellMeleeDamageAgainstSilence : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        var readyTime = -data.GetParam(CharacterDataManager.SpellParam.readyDown) * 100;
        ResultReadyChange(target, readyTime, true);
        float extraDamage = 0;
        if (target.IsSilence())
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
