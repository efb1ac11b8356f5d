using UnityEngine;

/// <summary>
/// Owner is immune to sleep.
/// Gives the owner energy on any successful basic attack.
/// </summary>
public class EffectEnergyOnBasicImmuneSleep : EffectEnergyOnBasic
{

	public EffectEnergyOnBasicImmuneSleep() : base() { }

	protected EffectEnergyOnBasicImmuneSleep( EffectEnergyOnBasicImmuneSleep other ) : base( other ) { }

	public override bool IsImmuneToEffect( BaseCastable castSpell, BaseEffect effectToCheck )
	{
		if ( IsActive() == false )
			return false;

		// Protect against sleep
		if ( effectToCheck.HasStatus( BaseCastable.Status.Sleep ) == true )
		{
			DecrementCharge( castSpell );
			return true;
		}

		return false;
	}

	public override BaseCastable Clone()
	{
		return new EffectEnergyOnBasicImmuneSleep( this );
	}
}
