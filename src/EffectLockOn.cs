/// <summary>
/// Lowers the holder's defense while active, spending one charge each time a defense bonus is
/// computed.
/// </summary>
public class EffectLockOn : BaseEffect
{
    public EffectLockOn()
    {
        Icon = "statusLockOn";
        Statuses.Add(BaseCastable.Status.LockOn);
    }

    protected EffectLockOn(EffectLockOn other)
        : base(other)
    {
    }

    public override void AddBonusDefense(BaseCastable castSpell, ref float bonus)
    {
        if (!IsActive())
            return;	
		
        base.AddBonusDefense(castSpell, ref bonus);
        // After the base contribution, the defenseDown parameter is taken off the running bonus
        // through SubtractParam.
        bonus = spellData.SubtractParam(bonus, CharacterDataManager.SpellParam.defenseDown);
		DecrementCharge(castSpell);
    }

    public override BaseCastable Clone()
    {
        return new EffectLockOn(this);
    }
}
