/*
 * Adds one treasure or reward to a mound encounter's saved state, up to a cap of three entries,
 * then saves the profile. The saved state is found by matching the encounter GameObject's name
 * against the region's encounter states. Normal, Rare and Key are stored as treasures. Any other
 * TreasureType, including None, falls back to looking up RewardType by name and storing that
 * reward's ID. Non-mound or full encounters only log a warning, and the action finishes
 * immediately in every case.
 */
using UnityEngine;
using System.Linq;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class SeedTreasureStatus : FsmStateAction {
		[Tooltip("The Encounter to seed.")]
		public FsmGameObject Encounter;
		
		[Tooltip("The type of treasure to come out of the mound (for treasure rewards).")]
		public ZoneDataManager.Treasure TreasureType;
		
		[Tooltip("The seeded reward type (for non-treasure rewards).")]
		public FsmString RewardType;
		
		public override void Reset() {
			Encounter = null;
			TreasureType = ZoneDataManager.Treasure.None;
			RewardType = null;
		}
		
		public override void OnEnter() {
			// The first saved state whose EncounterName equals the GameObject's name is used.
			RegionProgress.EncounterState encounterState = 
                PlayerManager.Instance.ProfileData.RegionProgress.RegionEncounterStates.ToList().
                Find(x => x.EncounterName.Equals(Encounter.Value.name));
			
			if (encounterState.EncounterType == ZoneEncounter.EncounterType.Mound) {
                // All three kinds count toward the cap together: 2 treasures plus 1 resource
                // reward already make 3 and block seeding.
                int rewardCount = encounterState.EncounterTreasures.Count +
                                  encounterState.EncounterRewards.Count +
                                  encounterState.EncounterResourceRewards.Count;
                
                if (rewardCount < 3) {
                    if (TreasureType == ZoneDataManager.Treasure.Normal ||
                        TreasureType == ZoneDataManager.Treasure.Rare ||
                        TreasureType == ZoneDataManager.Treasure.Key) {
                        encounterState.AddEncounterTreasure(TreasureType);
                    } else {
                        encounterState.AddEncounterReward(RewardDataManager.Instance.FindReward(RewardType.Value).ID);
                    }
                    
                    // Saved only when something was actually added.
                    PlayerManager.Instance.Save();
                } else {
                    DisableLogging.Logger.LogWarning("HutongGames.PlayMaker.Actions." +
                                     "SeedTreasureStatus::OnEnter(void): Attempted to seed a mound that is full.");
                }
			} else {
                DisableLogging.Logger.LogWarning("HutongGames.PlayMaker.Actions." +
                                 "SeedTreasureStatus::OnEnter(void): Encounter state not a mound.");
			}
			
			Finish();
		}
	}
}
