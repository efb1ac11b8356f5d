/*
 * Places a MapObject directly at a grid cell given by two integer variables and finishes
 * immediately, with no movement over time.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class SetMapObjectPosition : FsmStateAction {
        [CheckForComponent(typeof(MapObject))]
        [Tooltip("The GameObject that contains the MapObject script.")]
        public FsmGameObject mapObject;
        
        [Tooltip("The X position to move the character to.")]
        public FsmInt positionX;
        
        [Tooltip("The Y position to move the character to.")]
        public FsmInt positionY;
        
        public override void Reset() {
            // Both coordinates default to 0, so an unedited action places the object at cell (0,
            // 0).
            positionX = 0;
            positionY = 0;
            mapObject = null;
        }
        
        public override void OnEnter() {
            MapObject mapObjectComponent = mapObject.Value.GetComponent<MapObject>();
            mapObjectComponent.SetToGridPosition(positionX.Value, positionY.Value, false);
            
            Finish();
        }
    }
}
