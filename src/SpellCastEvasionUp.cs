/// <summary>
/// Sets buff animations and gives the target an evasion-up buff with the generic buff visual and
/// sound before the base Select.
/// </summary>
public class SpellCastEvasionUp : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        ResultAddBuff(caster, target, new EffectEvasionUp(), null, true, "buff", "buff", "sfx_duel_buff");

        base.Select(caster, target, data);
    }
    #endregion
}
