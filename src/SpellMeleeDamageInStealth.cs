/// <summary>
/// Passes each hero and value from the caster's final attack, with no bonus damage, to
/// ResultHealthChange as a health change, then runs base melee selection.
/// </summary>
public class SpellMeleeDamageInStealth : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        var modDatas = caster.GetFinalAttack(this, target);
        foreach (var modData in modDatas)
        {
            ResultHealthChange(modData.Key, modData.Value, true);
        }
        base.Select(caster, target, data);
    }
}
