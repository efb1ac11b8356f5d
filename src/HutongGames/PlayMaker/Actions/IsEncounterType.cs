/*
 * Writes to a bool variable whether the encounter component on the given GameObject has the
 * inspector-chosen encounter type, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class IsEncounterType : FsmStateAction {

		// Passed in
		[RequiredField]
		[CheckForComponent(typeof(ZoneEncounter))]
		public FsmGameObject Encounter;
		public ZoneEncounter.EncounterType Type;

		// Output variables
		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmBool BoolVariable;

		public IsEncounterType() {
		}


		public override void Reset() {
			Encounter = null;
			Type = ZoneEncounter.EncounterType.Nothing;
			BoolVariable = null;
		}

		public override void OnEnter() {
			// GetComponent looks only on this GameObject, not its children, so the ZoneEncounter
			// must sit on the object itself.
			ZoneEncounter encounter = Encounter.Value.GetComponent<ZoneEncounter>();

			// The bool is overwritten on every entry, true on a match and false otherwise.
			if(encounter.Encounter == Type) {
				BoolVariable.Value = true;
			} else {
				BoolVariable.Value = false;
			}
			
			Finish();
		}

	}
}
