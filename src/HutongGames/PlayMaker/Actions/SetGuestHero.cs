/*
 * Sets the region's guest hero profile from a class name, tier and level, then finishes
 * immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class SetGuestHero : FsmStateAction {
		[Tooltip("The guest hero class.")]
		public FsmString heroClass;
        
        [Tooltip("The guest hero tier.")]
        public CharacterDataManager.Tier heroTier;
        
        [Tooltip("The guest hero level.")]
        public FsmInt heroLevel;
        
		public override void Reset() {
			// Reset only defaults the level to 1; the class and tier keep whatever values they
			// already hold.
			heroLevel = 1;
		}
		
		public override void OnEnter() {
			PlayerManager.Instance.ProfileData.RegionProgress.SetGuestProfile(
                heroClass.Value,
                heroTier,
                heroLevel.Value);
			
			Finish();
		}
	}
}
