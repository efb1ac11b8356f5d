/*
 * Shows or hides the RecoverPanel singleton according to Toggle and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class ToggleRecoverPanel : FsmStateAction {
		[Tooltip("Toggle the RecoverPanel on or off.")]
		public FsmBool Toggle;
		
		public override void Reset() {
		}
		
		public override void OnEnter() {
			RecoverPanel.Instance.ToggleShow(Toggle.Value);
			Finish();
		}
	}
}
