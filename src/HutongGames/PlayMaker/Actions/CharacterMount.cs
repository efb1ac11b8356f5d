/*
 * Merges a separate rider and mount into one actor. The mount's animation object is moved under
 * the rider, the rider takes it as its MountAnimation and becomes type Both, and the mount's
 * GameObject is destroyed. Any other pair of types is only logged, and the action finishes in
 * either case.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: General")]
	public class CharacterMount : FsmStateAction {

		[RequiredField]
		[CheckForComponent(typeof(Actor))]
		[Tooltip("The GameObject (Character) that contains the Character script.")]
		public FsmGameObject CharacterObject;
		[CheckForComponent(typeof(Actor))]
		[RequiredField]
		[Tooltip("The GameObject (Mount) that contains the Character script.")]
		public FsmGameObject MountObject;

		public CharacterMount() {
		}

		public override void Reset() {
			CharacterObject = null;
			MountObject = null;
		}

		public override void OnEnter() {
			Actor characterActor = CharacterObject.Value.GetComponentInChildren<Actor>();
			Actor mountActor = MountObject.Value.GetComponentInChildren<Actor>();
			// The rider must be a plain Character and the mount a Mount-only actor; a rider that
			// is already Both is rejected.
			if(characterActor.ActorType == Actor.Type.Character && mountActor.ActorType == Actor.Type.Mount) {
				// Use a child to prevent inherited scaling
				GameObject mountAnimObject = mountActor.MountAnimation.gameObject;

				// Moving the animation object out of the mount first means destroying the mount
				// later does not destroy it too, since Unity destroys a GameObject's children with
				// it.
				mountAnimObject.transform.SetParent(characterActor.gameObject.transform);
				mountAnimObject.transform.SetLocalZ(0f);  // Prevents bug where character renderer will render in front of the mount

				// Assign mount's moveanimation to the character
				characterActor.MountAnimation = mountActor.MountAnimation;
				characterActor.ActorType = Actor.Type.Both;

				// The idle animation is restarted after the type changes, so the rider now
				// animates with the mount attached.
				characterActor.ChangeAnimation(characterActor.IdleAnimationName, true, false);

				// Destroy the mount
				GameObject.Destroy(MountObject.Value);
			} else {
				DisableLogging.Logger.LogError("HutongGames.PlayMaker.Actions.CharacterMount::OnEnter(void): Invalid types for Character and/or Mount objects.");
			}

			Finish();
		}

	}
}
