/*
 * When its state is entered, removes the screen highlight that is showing and finishes in the same
 * step.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: General")]
	public class ClearScreenHighlight : FsmStateAction {
		
		public ClearScreenHighlight() {
		}
		
		public override void Reset() {
		}
		
		public override void OnEnter() {
			ScreenHighlight.Instance.RemoveHighlight();
			Finish();
		}
	}
}
