/// <summary>
/// Melee spell that, for a living target, applies the caster's final attack with extra damage 0, a
/// fourth argument of 1 and a fifth argument of true.
/// </summary>
public class SpellMeleeDamageByDefense : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        if (target != null && target.CurrentHealth > 0)
        {
            var modDatas = caster.GetFinalAttack(this, target, 0, 1, true);
            foreach (var modData in modDatas)
            {
                ResultHealthChange(modData.Key, modData.Value, true);
            }
        }
        base.Select(caster, target, data);
    }
}
