/*
 * Tells the building mover to unselect the currently selected building, then finishes in the same
 * frame without waiting.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class UnselectCurrentBuilding : FsmStateAction {

		public UnselectCurrentBuilding() {
		}


		public override void Reset() {
		}

		public override void OnEnter() {
			// Unselect current building
			BanditsSingleton<BuildingMover>.Instance.UnselectBuilding();
			
			Finish();
		}

	}
}
