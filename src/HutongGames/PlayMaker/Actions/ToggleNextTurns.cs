/*
 * On state entry, shows or hides the duel's next-turns interface according to Show, then finishes
 * without waiting.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
	public class ToggleNextTurns : FsmStateAction {
		[Tooltip("Toggle showing or hiding the next turns interface.")]
		public FsmBool Show;
		
		public ToggleNextTurns() {
		}
		
		public override void Reset() {
			Show = false;
		}
		
		public override void OnEnter() {
			DuelUIManager.Instance.ToggleNextTurns(Show.Value);
			Finish();
		}
	}
}
