/*
 * Shows the duel-over layer through the duel UI manager, passing whether the player wins, and
 * finishes at once on entering the state.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
	public class ShowDuelOverLayer : FsmStateAction {
		[Tooltip("True if the player should win the duel.")]
		public FsmBool PlayerWin;
		
		public ShowDuelOverLayer() {
			
		}
		
		public override void Reset() {
			PlayerWin = false;
		}
		
		public override void OnEnter() {
			DuelUIManager.Instance.ShowDuelOverLayer(PlayerWin.Value);
			Finish();
		}
	}
}
