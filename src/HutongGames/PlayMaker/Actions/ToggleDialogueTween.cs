/*
 * Copies the Toggle bool into the town UI manager's DialogueTween setting on entry and finishes in
 * the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class ToggleDialogueTween : FsmStateAction {

		// Passed in
		public FsmBool Toggle;

		public ToggleDialogueTween() {
		}


		public override void OnEnter() {
			BanditsSingleton<TownUIManager>.Instance.DialogueTween = Toggle.Value;

			Finish();
		}

	}
}
