using UnityEngine;

/// <summary>
/// Adds turns to buffs.
/// </summary>
public class EffectIncreaseBuffTurn : BaseEffect
{

	public EffectIncreaseBuffTurn() : base() { }

	protected EffectIncreaseBuffTurn( EffectIncreaseBuffTurn other ) : base( other ) { }

	public override void OnEffectAdd( BaseCastable caller, BaseEffect effect )
	{
		if ( IsActive() == false )
			return;

		// Any spell tied to effect?
		if ( effect.EffectData != null )
		{
			// Effect type?
			if ( effect.EffectData.Change == CharacterDataManager.Change.Buff )
			{
				// Increase duration
				effect.TotalDuration += (int)spellData.GetParam( CharacterDataManager.SpellParam.count );

				DecrementCharge( caller );
			}
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectIncreaseBuffTurn( this );
	}
}
