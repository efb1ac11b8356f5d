/*
 * Waits for the hero summon singleton's OnSummonComplete event. The handler unsubscribes itself,
 * so later summons no longer call it and the action finishes once per entry.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class ListenForSummonComplete : FsmStateAction {
		public ListenForSummonComplete() {
		}

		public override void Reset() {
		}

		public override void OnEnter() {
            BanditsSingleton<HeroSummon>.Instance.OnSummonComplete += HandleSummonComplete;
		}

		void HandleSummonComplete() {
            BanditsSingleton<HeroSummon>.Instance.OnSummonComplete -= HandleSummonComplete;
			Finish();
		}

	}
}
