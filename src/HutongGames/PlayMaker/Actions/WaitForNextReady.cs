/*
 * Keeps its state active until the duel manager raises OnHeroReady for a hero whose current team
 * is at TeamPosition, then unsubscribes and finishes. Ready heroes from other teams are ignored,
 * and the action keeps listening.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Duel")]
    public class WaitForNextReady : FsmStateAction
	{
		[Tooltip("The Team to wait for.")]
		public TeamPosition TeamPosition;
		
		public WaitForNextReady() {
		}
		
		public override void Reset() {
			TeamPosition = TeamPosition.Main;
		}

		public override void OnEnter()
		{
			DuelManager.Instance.OnHeroReady += HandleHeroReady;
		}
		
		private void HandleHeroReady (Hero hero) {
			if (hero.CurrentTeam.Position == TeamPosition) {
				DuelManager.Instance.OnHeroReady -= HandleHeroReady;
				Finish();
			}
		}
	}
}
