/*
 * Looks up a scene interact by name and stores it in a GameObject variable of this FSM. It does
 * nothing when the InteractDelegate singleton is not initialized.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("Little Bandits: Zone")]
    public class SetSceneInteract : FsmStateAction {
        [UIHint(UIHint.Variable)]
        [Tooltip("The GameObject to assign.")]
        public FsmGameObject FsmVariable;
        
        [Tooltip("The interact to look for.")]
        public FsmString InteractName;
        
        public override void Reset() {
            FsmVariable = null;
            InteractName = null;
        }
        
        public override void OnEnter() {
            if (BanditsSingleton<InteractDelegate>.Initialized) {
                // The variable is fetched by name from this FSM, so the result lands in the FSM's
                // own named variable.
                FsmGameObject variable = Fsm.GetFsmGameObject(FsmVariable.Name);
                variable.Value = InteractDelegate.Instance.FindInteract(InteractName.Value);
            }
            
            Finish();
        }
    }
}
