/// <summary>
/// Ignores the given target and hands base melee damage the opponent returned by
/// SelectRandomOpponent instead.
/// </summary>
public class SpellMeleeDamageRandomTarget : SpellMeleeDamage
{
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        target = SelectRandomOpponent(caster, data);
        base.Select(caster, target, data);
    }
}
