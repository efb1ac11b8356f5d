using UnityEngine;

/// <summary>
/// Revive character when an ally is killed.
/// Requires common spell 'ReviveTrigger' that revives a character.
/// </summary>
public class EffectReviveOnAllyKO : BaseEffect
{

	public EffectReviveOnAllyKO() : base() { }

	protected EffectReviveOnAllyKO( EffectReviveOnAllyKO other ) : base( other ) { }

	public override void OnAllyTakenDirectDamage( Hero.HealthModifierData modData )
	{
		OnDamage( modData );
	}

	public override void OnAllyTakenDamageOverTime( Hero.HealthModifierData modData )
	{
		OnDamage( modData );
	}

	private void OnDamage( Hero.HealthModifierData modData )
	{
		// Are we activated?
		if ( IsActive() == false )
			return;

		if ( modData.Target.CurrentHealth <= 0 )
		{
			// Get common spell
			CharacterDataManager.SpellData commonSpell = BanditsSingleton<CharacterDataManager>.Instance.FindCommonSpell( CharacterDataManager.CommonSpell.ReviveTrigger );

			// Copy our own heal param
			commonSpell.Params[ CharacterDataManager.SpellParam.heal ] = spellData.GetParamStr( CharacterDataManager.SpellParam.heal );

			SpellBase actualSpell = (SpellBase)BanditsSingleton<CharacterDataManager>.Instance.CreateSpell( commonSpell, spellTarget );

			modData.CastSpell.EnqueueSelect( actualSpell, spellTarget, modData.Target, commonSpell );

			DecrementCharge( modData.CastSpell );
		}
	}

	public override BaseCastable Clone()
	{
		return new EffectReviveOnAllyKO( this );
	}
}
