/*
 * Calls ToggleArrow(true) on the given GameObject's ZoneArrow component and finishes immediately.
 * This action only shows the arrow and never hides it.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class ShowArrow : FsmStateAction {
        [Tooltip("The GameObject that contains the ZoneArrow script.")]
        public FsmGameObject arrow;
        
        public override void Reset() {
            arrow = null;
        }
        
        public override void OnEnter() {
            ZoneArrow zoneArrowComponent = arrow.Value.GetComponent<ZoneArrow>();
            zoneArrowComponent.ToggleArrow(true);
            
            Finish();
        }
    }
}
