/*
 * Shows the region-over layer as soon as the state is entered and finishes in the same frame,
 * without waiting for the layer to close.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class EndRegion : FsmStateAction {

		public EndRegion() {
		}


		public override void Reset() {
		}

		public override void OnEnter() {
			BanditsSingleton<RegionOverLayer>.Instance.ShowLayer();
			Finish();
		}

	}
}
