/// <summary>
/// Deals direct damage equal to the target's current health, so a target at 120 health gets a delta
/// of -120; a null target only gets the base Select.
/// </summary>
public class SpellCastKO : SpellCast
{
    #region implemented abstract members of SpellCast

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        targetAnimation = "hit";

        if (target != null)
        {
            Hero.HealthModifierData hmd = new Hero.HealthModifierData(target, -target.CurrentHealth, Hero.HealthModifier.DirectDamage, Hero.HealthModifierType.None, 1.0f, 0.0f, null);
            ResultHealthChange(target, hmd, true);
        }

        base.Select(caster, target, data);
    }

    #endregion
}
