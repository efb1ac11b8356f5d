/*
 * Forwards an inspector-chosen treasure type and reward name to the zone manager's treasure reward
 * list as soon as the state is entered, then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class AddTreasureReward : FsmStateAction {

		// Passed in
		public ZoneDataManager.Treasure TreasureType;
		public string RewardName;

		public AddTreasureReward() {
		}


		public override void Reset() {
			// New actions default to a Normal treasure with an empty reward name.
			TreasureType = ZoneDataManager.Treasure.Normal;
			RewardName = string.Empty;
		}

		public override void OnEnter() {
			BanditsSingleton<ZoneManager>.Instance.AddTreasureReward(TreasureType, RewardName);
			Finish();
		}

	}
}
