/// <summary>
/// Buffs the chosen target with EffectCritical, using buffCast and buffReceive animations, then
/// calls SpellCast.Select.
/// </summary>
public class SpellCastCritical : SpellCast
{
    public SpellCastCritical()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        ResultAddBuff(caster, target, new EffectCritical());
        base.Select(caster, target, data);
    }
}
