/*
 * Gives the target a defense bonus scaled by the number of living Wardens on both teams, not
 * counting the target.
 */
using System.Linq;

public class PassiveDefenseUpPerWarden : PassiveBase
{
    public PassiveDefenseUpPerWarden()
        : base()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // Get number of warden
        int count = MyHeroes(caster).FindAll(x => x != target && x.HeroData.ClassData.Faction == CharacterDataManager.Faction.Warden).Count;
        count += OppHeroes(caster).FindAll(x => x.HeroData.ClassData.Faction == CharacterDataManager.Faction.Warden).Count;

        // Add the defense up for each hero only if they are the same faction
        CharacterDataManager.SpellData p = new CharacterDataManager.SpellData(data);
        float chance = p.GetParam(CharacterDataManager.SpellParam.defenseUp);
        // Example: defenseUp 0.05 with three Wardens gives the string "15%"; with no Wardens the
        // bonus is "0%". The copy keeps the passed data's defenseUp value from being overwritten.
        p.Params[CharacterDataManager.SpellParam.defenseUp] = (100 * chance * count).ToString() + "%";
        EffectDefenseUp eff = new EffectDefenseUp();
        ResultAddPassive(caster, target, eff, p);

        base.Select(caster, target, data);
    }
}
