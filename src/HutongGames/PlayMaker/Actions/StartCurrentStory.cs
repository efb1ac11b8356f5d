/*
 * Asks the town manager to start its current story on entry and finishes immediately, without
 * waiting for the story to play.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class StartCurrentStory : FsmStateAction {

		public StartCurrentStory() {
		}


		public override void Reset() {
		}

		public override void OnEnter() {
			BanditsSingleton<TownManager>.Instance.StartCurrentStory();
			Finish();
		}

	}
}
