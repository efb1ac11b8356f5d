/*
 * Writes two flags onto the ZoneManager singleton, one for collect effects on treasure rewards and
 * one for stamina effects, then finishes immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class ToggleZoneValues : FsmStateAction {
		[Tooltip("Whether or not to enable the collect effects on treasure rewards (flying to the HUD).")]
		public FsmBool CollectEffects;
		
        [Tooltip("Whether or not to enable the stamina effects (stamina floating out of arrows).")]
		public FsmBool StaminaEffects;
		
		public override void Reset() {
			// Both default to true, so a reset action turns both effects on.
			CollectEffects = true;
            StaminaEffects = true;
		}
		
		public override void OnEnter() {
			ZoneManager.Instance.EnableCollectEffects = CollectEffects.Value;
            ZoneManager.Instance.EnableStaminaEffects = StaminaEffects.Value;
			Finish();
		}
	}
}
