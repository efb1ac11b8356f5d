/*
 * When an attack by the owner leaves its target at zero health or below, this queues the shared
 * HealTrigger spell, cast by the owner on itself, and spends a charge.
 */
using UnityEngine;

/// <summary>
/// Owner heals themselves when target is KO'd.
/// </summary>
public class EffectHealOnTargetKO : BaseEffect
{

	public EffectHealOnTargetKO() : base() { }

	protected EffectHealOnTargetKO( EffectHealOnTargetKO other ) : base( other ) { }

	public override void OnAttackComplete( Hero.HealthModifierData data )
	{
		if ( IsActive() == false )
			return;

		if ( data.Target.CurrentHealth <= 0 )
		{
			// The common spell is looked up again on each KO and created with the owner as its
			// caster.
			CharacterDataManager.SpellData commonSpell = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell( CharacterDataManager.CommonSpell.HealTrigger );
			SpellBase actualSpell = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell( commonSpell, spellTarget );

			// Passes this effect's own spellData as the last argument, whereas the counter and
			// revive effects pass the common spell's data.
			data.CastSpell.EnqueueSelect( actualSpell, spellTarget, spellTarget, spellData );
			
			DecrementCharge( data.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectHealOnTargetKO( this );
	}
}
