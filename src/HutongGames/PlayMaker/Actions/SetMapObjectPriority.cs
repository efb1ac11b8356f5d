/*
 * Writes an integer sort priority onto a GameObject's MapObject component and finishes
 * immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class SetMapObjectPriority : FsmStateAction {
        [Tooltip("The GameObject that contains the MapObject script.")]
        [CheckForComponent(typeof(MapObject))]
        public FsmGameObject MapObject;
        
        [Tooltip("The sort priority for this MapObject.")]
        public FsmInt Priority;
    
        public override void Reset() {
            MapObject = null;
            // Defaults to 0, so an unedited action sets priority 0 rather than leaving the current
            // value in place.
            Priority = 0;
        }
        
        public override void OnEnter() {
            MapObject mapObjectComponent = MapObject.Value.GetComponent<MapObject>();
            mapObjectComponent.Priority = Priority.Value;
            
            Finish();
        }
    }
}
