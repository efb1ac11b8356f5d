/// <summary>
/// Places an EffectConfuse debuff on the chosen target with debuffCast and hitDebuff animations and
/// its own confuse sound.
/// </summary>
public class SpellCastConfuse : SpellCast
{
    public SpellCastConfuse()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";
        ResultAddDebuff(caster, target, new EffectConfuse(), null, true, "debuff", "buff", "sfx_confuse-spell-07", true);
        base.Select(caster, target, data);
    }
}
