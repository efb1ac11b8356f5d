/// <summary>
/// Keeps its holder asleep until damaged; both direct damage and damage over time go through
/// Remove.
/// </summary>
public class EffectSleep : BaseEffect
{
	public EffectSleep()
        : base()
    {
		Icon = "statusSleep";
        Statuses.Add(BaseCastable.Status.Sleep);
    }

    protected EffectSleep(EffectSleep other) : base(other)
    {
    }

    #region Callback handlers

    public override void OnTakenDirectDamage(Hero.HealthModifierData modData)
    {
        Remove(modData);
    }

    public override void OnTakenDamageOverTime(Hero.HealthModifierData modData)
    {
        Remove(modData);
    }
	
	private void Remove(Hero.HealthModifierData modData)
    {
        if (!IsActive())
            return;

        // Any negative delta removes the effect through the casting spell. A zero or positive
        // change, such as a heal, only spends one charge instead.
        if (modData.Delta < 0)
        {
            // Sleep removed when you take damage
            modData.CastSpell.ResultRemoveEffect(this, true);
        }
		else
		{
			DecrementCharge(modData.CastSpell);
		}
    }
    #endregion

    public override BaseCastable Clone()
    {
        return new EffectSleep(this);
    }
}
