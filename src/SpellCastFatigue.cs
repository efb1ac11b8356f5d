/// <summary>
/// Sets debuff animations and places a fatigue debuff on the target with the generic debuff visual
/// and sound, then runs the base Select.
/// </summary>
public class SpellCastFatigue : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";
        ResultAddDebuff(caster, target, new EffectFatigue(), null, true, "debuff", "buff", "sfx_duel_debuf", true);

        base.Select(caster, target, data);
    }
    #endregion
}
