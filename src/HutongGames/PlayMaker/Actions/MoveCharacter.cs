/*
 * Moves an actor to a grid position using a chosen walk animation and speed. It then either
 * finishes right away or waits for the actor's OnMoveComplete event. A deprecation warning is
 * logged on every entry. The actor found on entry is kept in a field so the completion handler can
 * unsubscribe from it.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class MoveCharacter : FsmStateAction {

		// Store
		[Tooltip("The GameObject that contains the Actor script.")]
		[CheckForComponent(typeof(Actor))]
		public FsmGameObject character;
		[Tooltip("The X position to move the actor to.")]
		public FsmInt positionX;
		[Tooltip("The Y position to move the actor to.")]
		public FsmInt positionY;
		[Tooltip("The value to modify the speed by.")]
		public FsmFloat speedModifier;
		[Tooltip("The animation to use when moving.")]
		public FsmString WalkAnimation;
		[Tooltip("If false, receive a finish event immediately.")]
		public FsmBool waitForFinish;
		[Tooltip("If false, don't reset animation when the move completes.")]
		public FsmBool resetAnimation;

		private Actor internalActor;

		public MoveCharacter() {
		}


		public override void Reset() {
			positionX = 0;
			positionY = 0;
			speedModifier = 1.0f;
			WalkAnimation = "walk";
			character = null;
			waitForFinish = true;
			resetAnimation = true;
		}

		public override void OnEnter() {
			DisableLogging.Logger.LogWarning("HutongGames.PlayMaker.Actions.MoveCharacter::OnEnter(void): MoveCharacter has been deprecated. Use MoveActor instead.");

			internalActor = character.Value.GetComponentInChildren<Actor>();

			// The listener is added before MoveActor is called, so a completion raised during that
			// call is still caught.
			if(waitForFinish.Value) {
				internalActor.OnMoveComplete += HandleMoveComplete;
			}

			float newSpeed = speedModifier.Value;
			// An exact modifier of 1.0, the default, is raised to 1.25, so the default move is 25%
			// faster; any other value, such as 2.0, is passed through unchanged.
			if(speedModifier.Value == 1.0f) {
				newSpeed *= 1.25f;
			}
			internalActor.MoveActor(positionX.Value, positionY.Value, newSpeed, resetAnimation.Value, WalkAnimation.Value);

			if(!waitForFinish.Value) {
				Finish();
			}
		}

		/// <summary>
		/// Unsubscribing here keeps later moves of the same actor from calling Finish again.
		/// </summary>
		void HandleMoveComplete() {
			internalActor.OnMoveComplete -= HandleMoveComplete;
			Finish();
		}

	}
}
