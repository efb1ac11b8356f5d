/// <summary>
/// Absorbs damage while active by adjusting the damage-reduction bonus, spending one charge per
/// reduction computed.
/// </summary>
public class EffectShield : BaseEffect
{
	public EffectShield()
        : base()
    {
		Icon = "statusShield";
        Statuses.Add(BaseCastable.Status.Shield);
    }

    protected EffectShield(EffectShield other) : base(other)
    {
    }

    #region Callback handlers

    public override void AddBonusReduceDamage(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
            return;

        base.AddBonusReduceDamage(castSpell, ref bonus);
        // Apply shield damage before defense
		bonus = bonus + spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.shield);
		DecrementCharge(castSpell);
    }
	
    #endregion

    public override BaseCastable Clone()
    {
        return new EffectShield(this);
    }
}
