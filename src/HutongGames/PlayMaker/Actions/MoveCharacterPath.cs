/*
 * Drives a character through a list of nodes one leg at a time, as a PlayMaker state action.
 * OnEnter caches the Actor and MapObject components, resets the node index and starts the first
 * leg. Each time the Actor raises OnMoveComplete, the handler unsubscribes itself and starts the
 * next leg, so one subscription is live per leg. Only the final leg passes ResetAnimation through;
 * earlier legs keep the walk animation running. When WaitForFinish is false the action finishes at
 * once, while the subscription stays and the remaining legs still run.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class MoveCharacterPath : FsmStateAction {
        [Tooltip("The GameObject that contains the Character script.")]
        [CheckForComponent(typeof(Actor))]
        [CheckForComponent(typeof(MapObject))]
        public FsmGameObject Character;
        
        [Tooltip("The X position to move the character to.")]
        public Path[] PathNodes;
        
        [Tooltip("The value to modify the speed by.")]
        public FsmFloat SpeedModifier;
        
        [Tooltip("The animation to use when moving.")]
        public FsmString WalkAnimation;
        
        [Tooltip("If false, receive a finish event immediately.")]
        public FsmBool WaitForFinish;
        
        [Tooltip("If false, don't reset animation when the move completes.")]
        public FsmBool ResetAnimation;
        
        private Actor internalCharacter;
        private MapObject internalMapObject;
        
        /// <summary>
        /// Index of the next node to send; it is advanced after each MoveActor call, so it equals
        /// the number of legs already started.
        /// </summary>
        private int currentIndex;
        
        public override void Reset() {
            Character = null;
            PathNodes = null;
            SpeedModifier = 1.0f;
            WalkAnimation = "walk";
            WaitForFinish = true;
            ResetAnimation = true;
        }
        
        public override void OnEnter() {
            internalCharacter = Character.Value.GetComponent<Actor>();
            internalMapObject = Character.Value.GetComponent<MapObject>();
            
            currentIndex = 0;
            MoveToNextNode();
            
            if (!WaitForFinish.Value) {
                Finish();
            }
        }
        
        private void MoveToNextNode() {
            // Reached once every node has been sent, or at once for an empty array. It finishes
            // only in waiting mode, because non-waiting mode already finished in OnEnter.
            if (PathNodes.Length <= currentIndex) {
                if (WaitForFinish.Value) {
                    Finish();
                }
                
                return;
            }
            
            // Subscribed before MoveActor, so the handler is in place even if completion is raised
            // during that call.
            internalCharacter.OnMoveComplete += HandleMoveComplete;
            
            // Move nearly as fast as the player if they fast forward through walking.
            float useModifier = SpeedModifier.Value;
            
            // Only an exact 1.0 is raised to 1.25; for example 0.5 stays 0.5.
            if (SpeedModifier.Value == 1.0f) {
                useModifier *= 1.25f;
            }
            
            // Last node: with 3 nodes, index 2 gives 2 + 1 == 3 and passes ResetAnimation. Indices
            // 0 and 1 pass false, so the animation is not reset between legs.
            if (currentIndex + 1 == PathNodes.Length) {
                internalCharacter.MoveActor(PathNodes[currentIndex].X, PathNodes[currentIndex].Y,
                                            useModifier, ResetAnimation.Value, WalkAnimation.Value);
            } else {
                internalCharacter.MoveActor(PathNodes[currentIndex].X, PathNodes[currentIndex].Y,
                                            useModifier, false, WalkAnimation.Value);
            }
            
            currentIndex++;
        }
        
        /// <summary>
        /// Unsubscribing before starting the next leg keeps subscriptions from stacking and calling
        /// this handler twice per completion.
        /// </summary>
        private void HandleMoveComplete() {
            internalCharacter.OnMoveComplete -= HandleMoveComplete;
            MoveToNextNode();
        }
        
        /// <summary>
        /// Serializable so node lists can be edited in the inspector; X and Y are passed straight
        /// to MoveActor.
        /// </summary>
        [System.Serializable]
        public class Path {
            public int X;
            public int Y;
        }
    }
}
