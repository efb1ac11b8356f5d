/*
 * Starts the ZoneEncounter found on the given GameObject or its children and hands it the name of
 * the story to play next. It finishes immediately either way.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class StartEncounter : FsmStateAction {
		[Tooltip("The Encounter to start.")]
		public FsmGameObject Encounter;
		
		[Tooltip("The next Story to play after this encounter completes.")]
		public FsmString NextStory;
		
		public override void Reset() {
		}
		
		public override void OnEnter() {
			ZoneEncounter encounterComponent = Encounter.Value.GetComponentInChildren<ZoneEncounter>();
			// No encounter component was found, so the action finishes without starting anything.
			if (encounterComponent == null) {
                Finish();
                return;
            }
			
			encounterComponent.StartEncounter(NextStory.Value);
			
			Finish();
		}
	}
}
