/// <summary>
/// Raises the target's ready value by the readyUp param scaled by 100, so 0.25 adds 25, and plays
/// the generic buff visual and sound.
/// </summary>
public class SpellCastReadyUp : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "buffReceive";
        ResultReadyChange(target, data.GetParam(CharacterDataManager.SpellParam.readyUp) * 100.0f, true);
        AddEffect(target, "buff", "buff", "sfx_duel_buff");

        base.Select(caster, target, data);
    }

    #endregion
}
