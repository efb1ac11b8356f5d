/// <summary>
/// Queues a defense-down debuff on the target through ResultAddDebuff, then runs the base melee
/// selection.
/// </summary>
public class SpellMeleeDefenseDown : SpellMelee
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddDebuff(caster, target, new EffectDefenseDown(), null, true, "debuff", "buff", "sfx_duel_debuf");
        base.Select(caster, target, data);
    }
}
