/// <summary>
/// Gives each ally with CurrentHealth above zero an EffectEvasionUp buff; the delay flag lets only
/// the first buff carry sfx_duel_buff, and the rest pass an empty sound.
/// </summary>
public class SpellCastAoEEvasionUp : SpellCast
{
    public SpellCastAoEEvasionUp()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        bool delay = true;
        foreach (Hero aHero in caster.CurrentTeam.Heroes)
        {
            if (aHero.CurrentHealth > 0)
            {
                ResultAddBuff(caster, aHero, new EffectEvasionUp(), null, true, "buff", "buff", delay ? "sfx_duel_buff" : string.Empty);
                delay = false;
            }
        }
        base.Select(caster, target, data);
    }
}
