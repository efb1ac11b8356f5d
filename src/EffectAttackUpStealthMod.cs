using UnityEngine;

/// <summary>
/// Applies the passive "Attack Up" when owner has Stealth status.
/// </summary>
public class EffectAttackUpStealthMod : BaseEffect
{
	EffectAttackUp attackUp;


	public EffectAttackUpStealthMod() : base() { }

	protected EffectAttackUpStealthMod( EffectAttackUpStealthMod other ) : base( other ) { }

	public override void OnEffectAdd( BaseCastable caller, BaseEffect effect )
	{
		if ( IsActive() == false )
			return;

		if ( attackUp == null && effect.HasStatus( BaseCastable.Status.Stealth ) == true )
		{
			attackUp = new EffectAttackUp();

			caller.ResultAddPassive( spellTarget, spellTarget, attackUp, spellData, false );

			DecrementCharge( caller );
		}
	}

	public override void OnEffectDeactivate( BaseCastable caller, BaseEffect effect )
	{
		if ( attackUp != null )
		{
			// Remove if no longer has stealth or this effect is deactivated
			if ( ( spellTarget.HasStatus( BaseCastable.Status.Stealth ) == false || effect == this ) )
			{
				BaseEffect tmpRemove = attackUp;

				attackUp = null;

				caller.ResultRemoveEffect( tmpRemove );
			}
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectAttackUpStealthMod( this );
	}
}
