/*
 * Clears the collected-treasure record held in the player profile's region progress and finishes
 * at once; no Save call is made here.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class ClearTreasureReward : FsmStateAction {

		public ClearTreasureReward() {
		}

		public override void Reset() {
		}

		public override void OnEnter() {
			BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.ClearCollectedTreasure();
			Finish();
		}

	}
}
