/*
 * Holds the FSM state until a ZoneTreasure on the encounter or its children reports that its
 * treasure show is complete. OnEnter only subscribes to OnTreasureShowComplete and does not
 * finish. The handler unsubscribes itself and then finishes the action.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class WaitForDirtMoundTreasureShow : FsmStateAction {
        [Tooltip("The Encounter to wait for.")]
        public FsmGameObject Encounter;
        
        ZoneTreasure internalZoneTreasure;
        
        public override void Reset() {
            Encounter = null;
        }
        
        public override void OnEnter() {
            internalZoneTreasure = Encounter.Value.GetComponentInChildren<ZoneTreasure>();
            internalZoneTreasure.OnTreasureShowComplete += HandleTreasureShowComplete;
        }
        
        private void HandleTreasureShowComplete() {
            // Unsubscribing first keeps a later show from calling this handler and finishing the
            // action again.
            internalZoneTreasure.OnTreasureShowComplete -= HandleTreasureShowComplete;
            Finish();
        }
    }
}
