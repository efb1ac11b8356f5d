/*
 * Holds its state until the duel manager reports a completed cast event whose caster's current
 * team is at TeamPosition. The action subscribes on entry, and it only unsubscribes and finishes
 * on that match.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
	public class WaitForEventComplete : FsmStateAction {
		[Tooltip("The Team to wait for.")]
		public TeamPosition TeamPosition;
		
		public WaitForEventComplete() {
		}
		
		public override void Reset() {
			TeamPosition = TeamPosition.Main;
		}
		
		public override void OnEnter() {
			DuelManager.Instance.OnEventComplete += HandleEventComplete;
		}
		
		private void HandleEventComplete(DuelEvent duelEvent) {
			// This is an exact type check, so events of any other type are ignored, including
			// subclasses of CastEvent.
			if (duelEvent.GetType() == typeof(CastEvent)) {
				CastEvent castEvent = duelEvent as CastEvent;
				if (castEvent.Spell.spellCaster.CurrentTeam.Position == TeamPosition) {
					DuelManager.Instance.OnEventComplete -= HandleEventComplete;
					Finish();
				}
			}
		}
	}
}
