/*
 * Removes the current screen highlight when its state is entered, then finishes; it has no
 * settings.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: General")]
	public class ClearDragHighlight : FsmStateAction {
		
		public ClearDragHighlight() {
		}
		
		public override void Reset() {
		}
		
		public override void OnEnter() {
			ScreenHighlight.Instance.RemoveHighlight();
			Finish();
		}
	}
}
