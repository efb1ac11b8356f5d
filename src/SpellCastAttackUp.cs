/// <summary>
/// Buffs the chosen target with EffectAttackUp, using buffCast and buffReceive animations, then
/// calls SpellCast.Select.
/// </summary>
public class SpellCastAttackUp : SpellCast
{
    public SpellCastAttackUp()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        ResultAddBuff(caster, target, new EffectAttackUp());
        base.Select(caster, target, data);
    }
}
