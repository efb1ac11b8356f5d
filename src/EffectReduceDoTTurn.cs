using UnityEngine;

/// <summary>
/// Reduces the number of turns a DoT has.
/// </summary>
public class EffectReduceDoTTurn : BaseEffect
{

	public EffectReduceDoTTurn() : base() { }

	protected EffectReduceDoTTurn( EffectReduceDoTTurn other ) : base( other ) { }

	public override void OnEffectAdd( BaseCastable caller, BaseEffect effect )
	{
		if ( IsActive() == false )
			return;

		// Check if it's a DoT
		if ( effect.HasStatus( BaseCastable.Status.DoT ) )
		{
			effect.TotalDuration -= (int)spellData.GetParam( CharacterDataManager.SpellParam.count );
			DecrementCharge( caller );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectReduceDoTTurn( this );
	}
}
