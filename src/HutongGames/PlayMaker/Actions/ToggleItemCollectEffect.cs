/*
 * Sets, from the Toggle bool, whether the town UI manager plays collect effects for crafting
 * rewards, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class ToggleItemCollectEffect : FsmStateAction {

		// Passed in
		[Tooltip("Whether or not to enable the collect effects on crafting rewards (flying to the HUD).")]
		public FsmBool Toggle;

		public ToggleItemCollectEffect() {
		}


		public override void Reset() {
			// New actions default to enabling the effect.
			Toggle = true;
		}

		public override void OnEnter() {
			BanditsSingleton<TownUIManager>.Instance.EnableItemCollectEffect = Toggle.Value;

			Finish();
		}

	}
}
