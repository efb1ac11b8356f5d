/// <summary>
/// Sets buff animations and gives the target a defense-up buff with its shield visual and sound,
/// then runs the base Select.
/// </summary>
public class SpellCastDefenseUp : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";

        ResultAddBuff(caster, target, new EffectDefenseUp(), null, true, "defUp", "buff", "sfx_shield-spell-01");

        base.Select(caster, target, data);
    }
    #endregion
}
