/// <summary>
/// Combines stun immunity with extra damage against stunned heroes, and both uses draw on the same
/// charge count.
/// </summary>
public class EffectImmuneStunDamageAgainstStun : BaseEffect
{
    public EffectImmuneStunDamageAgainstStun()
    {
        Statuses.Add(BaseCastable.Status.ImmuneStun);
    }

    protected EffectImmuneStunDamageAgainstStun(EffectImmuneStunDamageAgainstStun other) : base(other)
    {
    }

    #region Callback handlers

    public override bool IsImmuneToEffect(BaseCastable castSpell, BaseEffect effectToCheck)
    {
        if (!IsActive())
            return false;

        // Blocking a Stun effect spends a charge just as a bonus hit does, so the two uses deplete
        // one shared count.
        if (effectToCheck.HasStatus(BaseCastable.Status.Stun))
        {
            DecrementCharge(castSpell);
            return true;
        }
        return false;
    }
    public override void AddBonusExtraDamagePerTarget(BaseCastable castSpell, ref float bonus, Hero target)
    {
        if (!IsActive())
            return;

        // Only targets already stunned get the bonus. The base contribution is added first, then
        // damageExtra is folded in through AddParam, and one charge is spent per stunned target.
        if (target.IsStun())
		{
			base.AddBonusExtraDamagePerTarget(castSpell, ref bonus, target);

			// Apply Bonus
			bonus = spellData.AddParam(bonus, CharacterDataManager.SpellParam.damageExtra);
			DecrementCharge(castSpell);
        }
    }
    #endregion

    public override BaseCastable Clone()
    {
        return new EffectImmuneStunDamageAgainstStun(this);
    }
}
