/*
 * Changes an encounter's type on its live ZoneEncounter component and on its saved encounter
 * state, then saves the profile. If no ZoneEncounter is found on the GameObject or its children,
 * nothing changes and the action just finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class SetEncounterType : FsmStateAction {
		[Tooltip("The Encounter to set the type of.")]
		public FsmGameObject Encounter;
		
		[Tooltip("The type to set to")]
		public ZoneEncounter.EncounterType Type;
		
		public override void Reset() {
		}
		
		public override void OnEnter() {
			ZoneEncounter encounterComponent = Encounter.Value.GetComponentInChildren<ZoneEncounter>();
			if (encounterComponent == null) {
                Finish();
                return;
            }
			
			// Set the type for the Encounter.
			encounterComponent.Encounter = Type;
			
			// Find the encounter state.
			RegionProgress.EncounterState encounterState =
                PlayerManager.Instance.FindEncounterState(encounterComponent.name);
            
            // The saved state is looked up by the component's own GameObject name, which may be a
            // child of Encounter rather than Encounter itself.
            encounterState.EncounterType = Type;
            PlayerManager.Instance.Save();
			
			Finish();
		}
	}
}
