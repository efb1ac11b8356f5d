/*
 * Keeps the action running until the given reward panel raises OnShow; the handler then
 * unsubscribes itself and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class ListenForRewardPanelShowComplete : FsmStateAction {

		// Passed in
		public FsmGameObject RewardPanelObj;

		// Delegate variables
		private RewardPanel Panel;

		public ListenForRewardPanelShowComplete() {
		}

		public override void OnEnter() {
			// Get reward panel
			Panel = RewardPanelObj.Value.GetComponent<RewardPanel>();
			Panel.OnShow += HandleComplete;
		}

		void HandleComplete() {
			// The panel is kept in a field so the handler unsubscribes from the same instance it
			// subscribed to.
			Panel.OnShow -= HandleComplete;
			Finish();
		}

	}
}
