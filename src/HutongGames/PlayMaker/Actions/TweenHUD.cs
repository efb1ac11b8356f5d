/*
 * Shows or hides the town main HUD, either instantly or with the manager's default tween. The
 * action finishes only when the manager raises OnToggleMainHUDComplete, and the handler
 * unsubscribes itself.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class TweenHUD : FsmStateAction {

		// Passed in
		[Tooltip("Toggle the HUD to show or hide")]
		public FsmBool Toggle;
		[Tooltip("Whether or not the tween should be instant.")]
		public FsmBool Instant;

		public TweenHUD() {
		}


		public override void Reset() {
			Toggle = false;
			Instant = false;
		}

		public override void OnEnter() {
			// Add listener
			BanditsSingleton<TownUIManager>.Instance.OnToggleMainHUDComplete += HandleOnToggleHUDComplete;

			// The listener is attached before ShowHUD or HideHUD runs, so a completion raised
			// during the call itself still reaches it. Instant passes a duration of 0.0; otherwise
			// the overload with no argument is used.
			if(Toggle.Value) {
				if(Instant.Value) {
					BanditsSingleton<TownUIManager>.Instance.ShowHUD(0.0f);
				} else {
					BanditsSingleton<TownUIManager>.Instance.ShowHUD();
				}
			} else {
				if(Instant.Value) {
					BanditsSingleton<TownUIManager>.Instance.HideHUD(0.0f);
				} else {
					BanditsSingleton<TownUIManager>.Instance.HideHUD();
				}
			}
		}

		void HandleOnToggleHUDComplete() {
			BanditsSingleton<TownUIManager>.Instance.OnToggleMainHUDComplete -= HandleOnToggleHUDComplete;
			Finish();
		}

	}
}
