/*
 * Starts a campaign through the game manager using the zone name and region number from FSM
 * variables, then finishes at once; Reset clears the zone and sets the region to 0.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class StartCampaign : FsmStateAction {

		// Passed in
		[Tooltip("The name of the zone.")]
		public FsmString Zone;
		[Tooltip("The number of the region.")]
		public FsmInt Region;

		public StartCampaign() {
		}


		public override void Reset() {
			Zone = null;
			Region = 0;
		}

		public override void OnEnter() {
			// Start campaign
			BanditsSingleton<GameManager>.Instance.StartCampaign(Zone.Value, Region.Value);

			Finish();
		}

	}
}
