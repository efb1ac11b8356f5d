using UnityEngine;

/// <summary>
/// When taking direct damage, prevent all damage and apply a healReceiveUp buff instead.
/// </summary>
public class EffectGuardianHealReceiveUp : EffectGuardian
{
	public delegate void EffectApplyDelegate( BaseCastable castSpell, EffectGuardianHealReceiveUp effect );
	public event EffectApplyDelegate OnApply;


	public EffectGuardianHealReceiveUp() : base()
	{
		// Clear default icon from EffectGuardian
		Icon = null;
	}

	protected EffectGuardianHealReceiveUp( EffectGuardianHealReceiveUp other ) : base( other ) { }

	public override bool AdjustFinalDamage( BaseCastable castSpell, ref float damage )
	{
		if ( base.AdjustFinalDamage( castSpell, ref damage ) == true )
		{
			// Add buff and remove self
			castSpell.ResultAddBuff( spellTarget, spellTarget, new EffectHealReceiveUp(), spellData, true,
				FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_BUFF, FxManager.FxData.NAME_SFX_DUEL_BUFF );
			castSpell.ResultRemoveEffect( this, true );

			if ( OnApply != null )
				OnApply( castSpell, this );

			return true;
		}

		return false;
	}

	public override BaseCastable Clone()
	{
		return new EffectGuardianHealReceiveUp( this );
	}
}
