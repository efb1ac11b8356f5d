/*
 * Looks up the saved encounter state whose name matches the given encounter GameObject. If that
 * state is a mound, it clears its reward, treasure and resource reward, then saves the player
 * profile. Any other type only logs a warning.
 */
using UnityEngine;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class ClearTreasureStatus : FsmStateAction {

		// Passed in
		[Tooltip("The Encounter to clear.")]
		public FsmGameObject Encounter;

		public ClearTreasureStatus() {
		}

		public override void Reset() {
			Encounter = null;
		}

		public override void OnEnter() {
			// Matching is by exact GameObject name against EncounterName; ToList, from
			// System.Linq, turns the states into a List so that List.Find can be used.
			var encounter = BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionEncounterStates.ToList().Find(x => x.EncounterName.Equals(Encounter.Value.name));
			if(encounter.EncounterType == ZoneEncounter.EncounterType.Mound) {
				encounter.ClearEncounterReward();
				encounter.ClearEncounterTreasure();
				encounter.ClearEncounterResourceReward();
				BanditsSingleton<PlayerManager>.Instance.Save();
			} else {
				DisableLogging.Logger.LogWarning("HutongGames.PlayMaker.Actions.SeedTreasureStatus::OnEnter(void): Encounter state not a mound.");
			}
			Finish();
		}

	}
}
