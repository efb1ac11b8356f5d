/// <summary>
/// Brings the target's health up to a fraction of its max, given by the heal param. It sets the
/// target's passive up again if the target was at zero health or below.
/// </summary>
public class SpellCastRevive : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "buffCast";
        targetAnimation = "healReceive";

        // For example, a max of 300 and a heal of 0.5 give 150. At 0 health the delta is 150, and
        // a target already at 150 or more gets nothing.
        int revive = (int)(target.MaxHealth * data.GetParam(CharacterDataManager.SpellParam.heal));
        if (target.CurrentHealth < revive)
        {
            bool resurrect = target.CurrentHealth <= 0;
            Hero.HealthModifierData hmd = new Hero.HealthModifierData(target, revive - target.CurrentHealth, Hero.HealthModifier.Heal, Hero.HealthModifierType.None, 1.0f, 0.0f, null);
            ResultHealthChange(target, hmd, true);
            AddHealEffect(target);

            // Setup passive
            if (resurrect)
            {
                target.SetupPassive(this);
            }
        }

        base.Select(caster, target, data);
    }
    #endregion
}
