/*
 * Shoot spell that applies the caster's final attacks to every hero on the opposing team, passing
 * extra 0 and 1.
 */
using System.Linq;

public class SpellShootAoEDamage : SpellShoot
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        var other = BanditsSingleton<DuelManager>.Instance.OtherTeam(caster.CurrentTeam);
        // The passed target is not used for the damage; it only goes to base.Select.
        var dic = caster.GetFinalAttacks(this, other.Heroes.ToList(), 0, 1);
        foreach (var modData in dic)
        {
            ResultHealthChange(modData.Key, modData.Value, true);
        }
        base.Select(caster, target, data);
    }
}
