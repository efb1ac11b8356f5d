/*
 * On entering the state, passes Show to the duel UI manager to show or hide the player panel, then
 * finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
	public class TogglePlayerPanel : FsmStateAction {
		[Tooltip("Toggle showing or hiding the player panel.")]
		public FsmBool Show;
		
		public TogglePlayerPanel() {
		}
		
		public override void Reset() {
			Show = false;
		}
		
		public override void OnEnter() {
			DuelUIManager.Instance.TogglePlayerPanel(Show.Value);
			Finish();
		}
	}
}
