/// <summary>
/// Taunts with its status and icon, spending one charge whenever the holder takes direct damage
/// from a spell aimed at opponents.
/// </summary>
public class EffectTaunt : BaseEffect
{
	public EffectTaunt()
        : base()
    {
		Icon = "statusTaunt";
        Statuses.Add(BaseCastable.Status.Taunt);
    }

    protected EffectTaunt(EffectTaunt other) : base(other)
    {
    }
    #region Callback handlers

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        if (!IsActive())
            return;
        // Only the spell's TargetType is checked, so the sign of the delta does not matter here.
        if (modData.CastSpell.spellData.TargetType == CharacterDataManager.TargetType.Opponent)
        {
            DecrementCharge(modData.CastSpell);
        }
    }

    #endregion

    public override BaseCastable Clone()
    {
        return new EffectTaunt(this);
    }
}
