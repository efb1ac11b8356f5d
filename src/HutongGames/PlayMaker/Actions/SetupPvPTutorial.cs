/*
 * Sets the game manager's PvPTutorialActive flag to true on entry and finishes immediately;
 * nothing here sets it back to false.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class SetupPvPTutorial : FsmStateAction {

		public SetupPvPTutorial() {
		}


		public override void OnEnter() {
			// Do setup work
			BanditsSingleton<GameManager>.Instance.PvPTutorialActive = true;

			Finish();
		}

	}
}
