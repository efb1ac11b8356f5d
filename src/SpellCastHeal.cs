/// <summary>
/// Applies the caster's final heal to the target and shows the heal visual unless the heal came
/// back as a miss. The cleanse spells derived from it call this Select after adding their own
/// results.
/// </summary>
public class SpellCastHeal : SpellCast
{
    #region implemented abstract members of SpellCast
    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        castAnimation = "healCast";
        targetAnimation = "healReceive";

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
