/*
 * Sets the duel manager's Paused property straight from the Pause field on state entry and
 * finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
	public class TogglePause : FsmStateAction {
		[Tooltip("Toggle the pause state of the duel.")]
		public FsmBool Pause;
		
		public TogglePause() {
		}
		
		public override void Reset() {
			Pause = false;
		}
		
		public override void OnEnter() {
			DuelManager.Instance.Paused = Pause.Value;
			Finish();
		}
	}
}
