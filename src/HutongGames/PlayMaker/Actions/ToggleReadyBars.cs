/*
 * Shows or hides the duel ready bars according to Show when the state is entered, and finishes at
 * once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
	public class ToggleReadyBars : FsmStateAction {
		[Tooltip("Toggle showing or hiding the ready bars.")]
		public FsmBool Show;
		
		public ToggleReadyBars() {
		}
		
		public override void Reset() {
			Show = false;
		}
		
		public override void OnEnter() {
			DuelUIManager.Instance.ToggleReadyBars(Show.Value);
			Finish();
		}
	}
}
