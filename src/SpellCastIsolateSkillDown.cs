/// <summary>
/// Places two debuffs on the target in order, Isolate then SkillDown, each with its own generic
/// debuff visual and sound, under debuff animations.
/// </summary>
public class SpellCastIsolateSkillDown : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "debuffCast";
        targetAnimation = "hitDebuff";
        ResultAddDebuff(caster, target, new EffectIsolate(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
        ResultAddDebuff(caster, target, new EffectSkillDown(), null, true, "debuff", "buff", "sfx_duel_debuf", true);
        base.Select(caster, target, data);
    }
    #endregion
}
