/*
 * Waits until the town UI manager reports that a menu of the chosen state has closed; the Market
 * menu is the default.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class WaitForMenuClose : FsmStateAction {

		// Passed in
		public TownUIManager.State MenuState;

		public WaitForMenuClose() {
		}

		public override void Reset() {
			MenuState = TownUIManager.State.Market;
		}

		public override void OnEnter() {
			// Add listener
			BanditsSingleton<TownUIManager>.Instance.OnMenuClose += HandleMenuClose;
		}

		void HandleMenuClose(TownUIManager.State state) {
			// Closes of other menus are ignored, and the listener stays attached until the
			// matching state arrives.
			if(state == MenuState) {
				BanditsSingleton<TownUIManager>.Instance.OnMenuClose -= HandleMenuClose;
				Finish();
			}
		}

	}
}
