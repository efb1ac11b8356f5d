/*
 * Shows or hides the arrow of the ZoneEncounter on the given GameObject or its children, following
 * Toggle, and finishes immediately. A missing component skips the toggle.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class ToggleEncounterArrow : FsmStateAction {
		[Tooltip("The Encounter to start.")]
		public FsmGameObject Encounter;
		
		public FsmBool Toggle;
		
		public override void Reset() {
			Encounter = null;
			// Defaults to true, so a freshly reset action shows the arrow.
			Toggle = true;
		}
		
		public override void OnEnter() {
			ZoneEncounter encounterComponent = Encounter.Value.GetComponentInChildren<ZoneEncounter>();
			if (encounterComponent == null) {
                Finish();
                return;
            }
            
			encounterComponent.ToggleEncounterArrow(Toggle.Value);
			
			Finish();
		}
	}
}
