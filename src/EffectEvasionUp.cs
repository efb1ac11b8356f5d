/*
 * An evasion effect that also swaps the idle animation of one named character. Selecting it on a
 * VengefulSoul target sets an idle suffix, and deactivation clears the suffix on any target. Each
 * evasion-bonus query while active applies the base adjustment, then subtracts the evasionUp
 * parameter and spends a charge.
 */
using System.Linq;

public class EffectEvasionUp : BaseEffect 
{
    public EffectEvasionUp() 
    {
        this.Icon = "statusEvasion";
        this.Statuses.Add(Status.EvasionUp);
    }

    protected EffectEvasionUp(EffectEvasionUp other) : 
        base(other)
    {
    }

    public override void Select(Hero caster, Hero target, CharacterDataManager.SpellData data)
    {
        // The character's Name is compared exactly, so only that name gets the suffix.
        if (target.HeroData.ClassData.Character.Name == "VengefulSoul")
        {
            target.CustomIdleSuffix = "Evasion";
        }
        base.Select(caster, target, data);
    }

    public override void Deactivate(BaseCastable caller)
    {
        // The suffix is cleared whatever the target's character is, before base deactivation runs.
        spellTarget.CustomIdleSuffix = string.Empty;
        base.Deactivate(caller);
    }

    public override void AddBonusEvasion(BaseCastable castSpell, ref float bonus)
    {
        if (this.IsActive())
        {
            base.AddBonusEvasion(castSpell, ref bonus);
            bonus = this.spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.evasionUp);
            base.DecrementCharge(castSpell);
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectEvasionUp(this);
    }
}
