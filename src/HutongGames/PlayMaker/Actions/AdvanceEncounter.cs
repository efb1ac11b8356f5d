/*
 * Advances the zone encounter found on or under the given GameObject when the state is entered,
 * then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class AdvanceEncounter : FsmStateAction {

		// Passed in
		[Tooltip("The Encounter to advance.")]
		public FsmGameObject Encounter;

		public AdvanceEncounter() {
		}


		public override void Reset() {
		}

		public override void OnEnter() {
			// Get encounter
			ZoneEncounter encounter = Encounter.Value.GetComponentInChildren<ZoneEncounter>();
			// GetComponentInChildren also searches the object itself; if no encounter is found,
			// nothing is advanced but the action still finishes.
			if(encounter != null) {
				encounter.AdvanceEncounter();
			}

			Finish();
		}

	}
}
