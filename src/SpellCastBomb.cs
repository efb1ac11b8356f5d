/// <summary>
/// Places an EffectBomb debuff on the chosen target with debuffCast and hitDebuff animations and
/// the sfx_duel_debuf sound.
/// </summary>
public class SpellCastBomb : SpellCast
{
    public SpellCastBomb()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";
        ResultAddDebuff(caster, target, new EffectBomb(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
        base.Select(caster, target, data);
    }
}
