/// <summary>
/// Keeps an AttackUp and SpeedUp passive pair on the carrier while its health lies inside a band
/// set by the healthMin and healthMax parameters, both fractions of max health. Damage events may
/// add the pair, heal events may remove it, and every event that arrives while the effect is active
/// spends a charge, whether or not the pair changed. The two buff fields track the live pair, so it
/// is added at most once and removed together.
/// </summary>
public class EffectAttackSpeedUpHealthMod : BaseEffect 
{
    /// <summary>
    /// Non-null exactly while the pair is applied. The copy constructor does not set these fields,
    /// so a clone starts without a pair.
    /// </summary>
    private EffectAttackUp spellBuff;
    private EffectSpeedUp spellBuff2;

    public EffectAttackSpeedUpHealthMod() 
    {
    }

    protected EffectAttackSpeedUpHealthMod(EffectAttackSpeedUpHealthMod other) : 
        base(other)
    {
    }

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }
        this.CreateReflect(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    public override void OnTakenDamageOverTime(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }
        this.CreateReflect(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    public override void OnTakenHeal(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        this.RemoveReflect(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    public override void OnTakenHealOverTime(Hero.HealthModifierData modData)
    {
        if (!IsActive())
        {
            return;
        }

        this.RemoveReflect(modData.CastSpell);
        base.DecrementCharge(modData.CastSpell);
    }

    private void CreateReflect(BaseCastable castSpell)
    {
        // At zero health the removal check runs instead. It removes the pair only if zero is below
        // the healthMin threshold.
        if (this.spellTarget.CurrentHealth == 0)
        {
            this.RemoveReflect(castSpell);
        }
        else if ((this.spellTarget.CurrentHealth < (this.spellData.GetParam(CharacterDataManager.SpellParam.healthMax) * this.spellTarget.MaxHealth)) && (this.spellTarget.CurrentHealth > (this.spellData.GetParam(CharacterDataManager.SpellParam.healthMin) * this.spellTarget.MaxHealth)) && (this.spellBuff == null))
        {
            // Example: with healthMin 0.2, healthMax 0.5 and MaxHealth 100, the pair is added when
            // health is strictly between 20 and 50, such as 35.
            this.spellBuff = new EffectAttackUp();
            castSpell.ResultAddPassive(this.spellTarget, this.spellTarget, this.spellBuff, this.spellData, false);

            this.spellBuff2 = new EffectSpeedUp();
            castSpell.ResultAddPassive(this.spellTarget, this.spellTarget, this.spellBuff2, this.spellData, false);
        }
    }

    private void RemoveReflect(BaseCastable castSpell)
    {
        // Removal needs health strictly outside the band. With the numbers above, health of
        // exactly 50 neither adds nor removes the pair. Only spellBuff is tested because both
        // fields are set and cleared together.
        if (((this.spellTarget.CurrentHealth > (this.spellData.GetParam(CharacterDataManager.SpellParam.healthMax) * this.spellTarget.MaxHealth)) || (this.spellTarget.CurrentHealth < (this.spellData.GetParam(CharacterDataManager.SpellParam.healthMin) * this.spellTarget.MaxHealth))) && (this.spellBuff != null))
        {
            castSpell.ResultRemoveEffect(this.spellBuff, false);
            this.spellBuff = null;
            castSpell.ResultRemoveEffect(this.spellBuff2, false);
            this.spellBuff2 = null;
        }
    }

    public override BaseCastable Clone() 
    {
        return new EffectAttackSpeedUpHealthMod(this);
    }
}
