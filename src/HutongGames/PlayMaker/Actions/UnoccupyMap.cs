/*
 * Calls UnoccupyGrid on the given GameObject's MapObject component and finishes immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class UnoccupyMap : FsmStateAction {
        [Tooltip("The GameObject that contains the MapObject script.")]
        [CheckForComponent(typeof(MapObject))]
        public FsmGameObject mapObject;
        
        public override void Reset() {
            mapObject = null;
        }
        
        public override void OnEnter() {
            // The CheckForComponent attribute flags in the editor a GameObject without a
            // MapObject, which would leave this reference null.
            MapObject mapObjectComponent = mapObject.Value.GetComponent<MapObject>();
            mapObjectComponent.UnoccupyGrid();
            
            Finish();
        }
    }
}
