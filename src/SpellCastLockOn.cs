/// <summary>
/// Adds a lock-on debuff to the target with the hit-debuff reaction, then continues with
/// SpellShoot's Select.
/// </summary>
public class SpellCastLockOn : SpellShoot
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        targetAnimation = "hitDebuff";
        ResultAddDebuff(caster, target, new EffectLockOn(), null, true, "debuff", "buff", "sfx_duel_debuf", true);

        base.Select(caster, target, data);
    }

    #endregion
}
