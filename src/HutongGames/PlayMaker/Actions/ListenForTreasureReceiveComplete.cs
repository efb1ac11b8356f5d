/*
 * Waits for the treasure receive effect to raise OnEffectComplete, then unsubscribes and finishes;
 * it starts no effect itself and only listens.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class ListenForTreasureReceiveComplete : FsmStateAction {

		public ListenForTreasureReceiveComplete() {
		}

		public override void OnEnter() {
			BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete += HandleTreasureReceiveComplete;
		}

		void HandleTreasureReceiveComplete() {
			BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete -= HandleTreasureReceiveComplete;
			Finish();
		}

	}
}
