using Spine;
using UnityEngine;

/// <summary>
/// Removes character from duel when KO'd.
/// </summary>
public class EffectRemoveHeroOnKO : BaseEffect
{

	public EffectRemoveHeroOnKO() : base() { }

	protected EffectRemoveHeroOnKO( EffectRemoveHeroOnKO other ) : base( other ) { }

	public override void OnTakenDirectDamage( Hero.HealthModifierData modData )
	{
		Remove( modData );
	}

	public override void OnTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		Remove( modData );
	}

	private void Remove( Hero.HealthModifierData modData )
	{
		// Are we activated?
		if ( IsActive() == false )
			return;

		if ( modData.Target.CurrentHealth <= 0 )
		{
			// Wait for spell to complete its state
			modData.CastSpell.OnStateChangeComplete += OnSelectComplete;
			modData.CastSpell.AddAnimationCompleteCallback( spellTarget, OnTargetAnimationComplete );

			DecrementCharge( modData.CastSpell );
		}
	}

	private void OnSelectComplete( BaseCastable castable )
	{
		castable.OnStateChangeComplete -= OnSelectComplete;

		// Move off screen and hide to avoid messing up grid.
		// When duel is not a simulation
		if ( BanditsSingleton<DuelManager>.Instance.State.IsSimulation == false )
			BanditsSingleton<DuelManager>.Instance.RemoveHeroFromState( spellTarget );
	}

	private void OnTargetAnimationComplete( Spine.AnimationState state, int trackIndex, int loopCount )
	{
		// Turn off character
		BanditsSingleton<DuelManager>.Instance.ShowHero( spellTarget, false );
	}

	public override BaseCastable Clone()
	{
		return new EffectRemoveHeroOnKO( this );
	}
}
