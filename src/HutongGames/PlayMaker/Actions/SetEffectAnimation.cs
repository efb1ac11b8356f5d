/*
 * Sets the loop flag and animation name on a ZoneEffect's Spine animation, then ends the PlayMaker
 * state in one of three ways: right away, when a Spine event with a given name fires, or when the
 * animation completes. A non-empty event name takes priority over WaitForFinish. Each handler
 * unsubscribes itself before calling Finish, so it finishes the state only once.
 */
using UnityEngine;
using Spine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: General")]
    public class SetEffectAnimation : FsmStateAction {
        [Tooltip("The GameObject that contains the ZoneEffect script.")]
        [CheckForComponent(typeof(ZoneEffect))]
        public FsmGameObject Effect;
        
        [Tooltip("The animation name to set to.")]
        public FsmString AnimationName;
        
        [Tooltip("Whether or not the animation will loop.")]
        public FsmBool Loop;
        
        [Tooltip("Whether or not to wait for the animation to finish before sending the FINISH event.")]
        public FsmBool WaitForFinish;
        
        [Tooltip("The event to listen to before sending the FINISHED message.")]
        public FsmString EventName;
        
        public override void Reset() {
            Effect = null;
            AnimationName = null;
            // By default the animation loops and the state waits for completion.
            Loop = true;
            WaitForFinish = true;
            EventName = null;
        }
        
        public override void OnEnter() {
            ZoneEffect zoneEffect = Effect.Value.GetComponent<ZoneEffect>();
            zoneEffect.Animation.loop = Loop.Value;
            zoneEffect.Animation.AnimationName = AnimationName.Value;
            
            // An empty or null EventName falls through to the WaitForFinish check.
            if (!string.IsNullOrEmpty(EventName.Value)) {
                zoneEffect.Animation.state.Event += HandleEvent;
            } else if (WaitForFinish.Value) {
                zoneEffect.Animation.state.Complete += HandleComplete;
            } else {
                Finish();
            }
        }
        
        private void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
            // Events with other names are ignored, and the handler stays subscribed until the
            // named one arrives.
            if (e.Data.Name.Equals(EventName.Value)) {
                state.Event -= HandleEvent;
                Finish();
            }
        }
        
        private void HandleComplete(Spine.AnimationState state, int trackIndex, int loopCount) {
            // Spine raises Complete at the end of each loop, so a looping animation finishes the
            // state after its first pass.
            state.Complete -= HandleComplete;
            Finish();
        }
    }
}
