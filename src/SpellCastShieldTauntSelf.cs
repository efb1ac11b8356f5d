/// <summary>
/// Adds a taunt buff to the caster, then runs SpellCastShield's Select with the caster as target
/// instead of the chosen target.
/// </summary>
public class SpellCastShieldTauntSelf : SpellCastShield
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        ResultAddBuff(caster, caster, new EffectTaunt(), null, true, "buff", "buff", "sfx_duel_buff");

        base.Select(caster, caster, data);
    }

    #endregion
}
