/// <summary>
/// Applies an immediate final heal to the target, with the heal visual unless it missed, before
/// handing the same caster and target to SpellCastHoT's Select.
/// </summary>
public class SpellCastHoTAndHeal : SpellCastHoT
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        Hero.HealthModifierData finalHeal = caster.GetFinalHeal(this, target);
        ResultHealthChange(target, finalHeal, true);
        if (finalHeal.Type != Hero.HealthModifierType.Miss)
        {
            AddHealEffect(target);
        }
        base.Select(caster, target, data);
    }
    #endregion
}
