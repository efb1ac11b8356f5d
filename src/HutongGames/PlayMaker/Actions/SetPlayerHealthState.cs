/*
 * Sets one attacker's region health to a percentage of that hero's full health and refreshes the
 * recovery panel. It does this only when the selected hero profile passes the validity check.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class SetPlayerHealthState : FsmStateAction {
        public FsmInt Index;
        public FsmInt HealthPercent;
        
        public override void OnEnter() {
            // Index must lie within the range of Attackers.
            HeroProfile heroProfile = PlayerManager.Instance.ProfileData.Attackers[Index.Value];
            
            if (BanditsUtils.ValidHeroProfile(heroProfile)) {
                RegionProgress.HealthState healthState = PlayerManager.Instance.FindHealthState(heroProfile);
                CharacterDataManager.HeroData heroData =
                    CharacterDataManager.Instance.FindHero(heroProfile.HeroClass, heroProfile.HeroTier);
                
                // Rounded up: full health 45 at 50 percent gives 22.5, stored as 23, so any
                // percent above 0 leaves at least 1. Percentages above 100 are not clamped.
                healthState.RegionHealth =
                    (int)System.Math.Ceiling(heroData.Health(heroProfile) *
                                             ((float)HealthPercent.Value / 100.0f));
                
                RecoverPanel.Instance.RefreshData();
            }
            
            Finish();
        }
    }
}
