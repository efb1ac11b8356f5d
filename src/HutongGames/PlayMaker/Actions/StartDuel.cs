/*
 * Starts a town or campaign duel looked up by name, choosing the mastery used for the lookup by
 * duel type.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class StartDuel : FsmStateAction {
		[Tooltip("The name of the duel to start.")]
        [RequiredField]
		public string duelData;
        
        [Tooltip("The type of duel (only Town and Campaign are supported).")]
        [RequiredField]
        public GameManager.Duel duelType;
        
        public override void Reset() {
			duelData = null;
            // Campaign is the default duel type after Reset.
            duelType = GameManager.Duel.Campaign;
		}
		
		public override void OnEnter() {
            // Town duels are looked up with Mastery.All and started with 0 as a second argument.
            // Campaign duels use the game's current mastery. Any other duel type does nothing.
            switch(duelType) {
                case GameManager.Duel.Town:
                    GameManager.Instance.StartTownDuel(DuelDataManager.Instance.FindDuel(duelData,
                                                       ZoneDataManager.Mastery.All), 0);
                    break;
                case GameManager.Duel.Campaign:
                    GameManager.Instance.StartCampaignDuel(DuelDataManager.Instance.FindDuel(duelData,
                                                           GameManager.Instance.CurrentMastery));
                    break;
                default:
                    break;
            }
		}
	}
}
