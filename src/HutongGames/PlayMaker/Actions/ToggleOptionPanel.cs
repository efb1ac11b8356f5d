/*
 * Shows or hides the duel option panel by passing Show to the duel UI manager, then finishes in
 * the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
	public class ToggleOptionPanel : FsmStateAction {
		[Tooltip("Toggle showing or hiding the next turns interface.")]
		public FsmBool Show;
		
		public ToggleOptionPanel() {
		}
		
		public override void Reset() {
			Show = false;
		}
		
		public override void OnEnter() {
			DuelUIManager.Instance.ToggleOptionPanel(Show.Value);
			Finish();
		}
	}
}
