/*
 * Duel event that holds a spell; Run sets its event count, then casts it.
 */
using UnityEngine;

public class CastEvent : DuelEvent
{
    public CastEvent(BaseCastable spell)
    {
        Spell = spell;
    }

	public BaseCastable Spell {
		get;
		private set;
	}
        
    public override void Run()
    {
        Spell.SetEventCount();
        Spell.Cast();
    }
}
