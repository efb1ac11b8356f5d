/*
 * Waits for the town UI manager's next OnToggleMainHUDComplete event without changing the HUD
 * itself, then unsubscribes and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class WaitForTownHUDComplete : FsmStateAction {

		public WaitForTownHUDComplete() {
		}


		public override void OnEnter() {
			// Add delegate
			BanditsSingleton<TownUIManager>.Instance.OnToggleMainHUDComplete += HandleHUDComplete;
		}

		void HandleHUDComplete() {
			BanditsSingleton<TownUIManager>.Instance.OnToggleMainHUDComplete -= HandleHUDComplete;
			Finish();
		}

	}
}
