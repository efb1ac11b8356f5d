/// <summary>
/// Puts EffectSilence on each hero of the opposing team with CurrentHealth above zero, using
/// debuffCast and hitDebuff; only the first debuff passes sfx_duel_debuf, the rest an empty sound.
/// </summary>
public class SpellCastAoESilence : SpellCast
{
    public SpellCastAoESilence()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";
        bool delay = true;
        Team otherTeam = DuelManager.Instance.OtherTeam(caster.CurrentTeam);
        foreach (Hero aHero in otherTeam.Heroes)
        {
            if (aHero.CurrentHealth > 0)
            {
                ResultAddDebuff(caster, aHero, new EffectSilence(), null, true, "debuff", "buff", delay ? "sfx_duel_debuf" : string.Empty, true);
                delay = false;
            }
        }
        base.Select(caster, target, data);
    }
}
