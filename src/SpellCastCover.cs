/// <summary>
/// Buffs the chosen target with EffectCover, using buffCast and buffReceive animations, then calls
/// SpellCast.Select.
/// </summary>
public class SpellCastCover : SpellCast
{
    public SpellCastCover()
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        ResultAddBuff(caster, target, new EffectCover());
        base.Select(caster, target, data);
    }
}
