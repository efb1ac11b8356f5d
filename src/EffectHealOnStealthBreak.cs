/*
 * Defines only constructors and a clone, so it adds no behaviour beyond what BaseEffect supplies.
 */
using UnityEngine;

public class EffectHealOnStealthBreak : BaseEffect
{

	public EffectHealOnStealthBreak() : base() { }

	protected EffectHealOnStealthBreak( EffectHealOnStealthBreak other ) : base( other ) { }

	public override BaseCastable Clone()
	{
		return new EffectHealOnStealthBreak( this );
	}
}
