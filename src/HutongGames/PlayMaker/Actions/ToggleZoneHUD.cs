/*
 * Shows or hides the ZoneHUD singleton according to Toggle and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class ToggleZoneHUD : FsmStateAction {
		[Tooltip("Toggle the ZoneHUD on or off.")]
		public FsmBool Toggle;
		
		public override void Reset() {
		}
		
		public override void OnEnter() {
			ZoneHUD.Instance.ToggleShow(Toggle.Value);
			Finish();
		}
	}
}
