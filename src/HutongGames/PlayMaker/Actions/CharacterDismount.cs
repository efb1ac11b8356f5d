/*
 * Splits a mounted actor back into a separate rider and mount. A fresh actor is spawned, and the
 * rider's four mount sprite containers are handed to it and reparented under its animation object.
 * The new actor is then set up as a Mount on the rider's grid cell, and the rider becomes a plain
 * Character playing its idle animation. The spawned mount's GameObject is written to the
 * MountObject variable. An actor not of type Both is only logged, and the action finishes in
 * either case.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: General")]
	public class CharacterDismount : FsmStateAction {

		[RequiredField]
		[CheckForComponent(typeof(Actor))]
		[CheckForComponent(typeof(MapObject))]
		[Tooltip("The GameObject (Character) that contains the Character script.")]
		public FsmGameObject CharacterObject;
		[UIHint(UIHint.Variable)]
		[RequiredField]
		[Tooltip("The resulting Mount.")]
		public FsmGameObject MountObject;

		public CharacterDismount() {
		}

		public override void Reset() {
			CharacterObject = null;
			MountObject = null;
		}

		public override void OnEnter() {
			Actor character = CharacterObject.Value.GetComponentInChildren<Actor>();
			MapObject characterMapObject = CharacterObject.Value.GetComponentInChildren<MapObject>();
			// Only a combined rider-and-mount actor (type Both) can be split; the spawned actor
			// receives null for all but its last argument, which is the character's
			// great-grandparent object.
			if(character.ActorType == Actor.Type.Both) {

				// Create new mount object
				Actor mountActor = BanditsSingleton<ActorSpawner>.Instance.SpawnActorWithMapObject(null, null, null, null, null, null, character.transform.parent.parent.parent.gameObject);

				// Copy over the sprite containers
				mountActor.MountAnimation.BodyFrontAnimation = character.MountAnimation.BodyFrontAnimation;
				mountActor.MountAnimation.BodyBackAnimation = character.MountAnimation.BodyBackAnimation;
				mountActor.MountAnimation.HeadFrontAnimation = character.MountAnimation.HeadFrontAnimation;
				mountActor.MountAnimation.HeadBackAnimation = character.MountAnimation.HeadBackAnimation;

				// Put them under the mount's anim object
				mountActor.MountAnimation.BodyFrontAnimation.transform.SetParent(mountActor.MountAnimation.transform, false);
				// Passing false to SetParent keeps each container's local position, rotation and
				// scale, so it sits relative to the new mount's animation object the way it sat
				// under the rider's.
				mountActor.MountAnimation.BodyBackAnimation.transform.SetParent(mountActor.MountAnimation.transform, false);
				mountActor.MountAnimation.HeadFrontAnimation.transform.SetParent(mountActor.MountAnimation.transform, false);
				mountActor.MountAnimation.HeadBackAnimation.transform.SetParent(mountActor.MountAnimation.transform, false);

				// Switch type to mount-only for the new mount
				mountActor.ActorType = Actor.Type.Mount;
				mountActor.CurrentDirection = character.CurrentDirection;

				// Change the new mount's move animation
				mountActor.ChangeAnimation("idle", true, false);

				// Set the position of the mount to the character's position
				MapObject mountMapObject = mountActor.GetComponent<MapObject>();
				// The mount is placed on the rider's current grid cell, so it appears where the
				// rider stood.
				mountMapObject.SetToGridPosition(characterMapObject.GridX, characterMapObject.GridY, false);

				// This hands the new mount back to the FSM, so later states can refer to it.
				MountObject.Value = mountActor.gameObject;

				// Remove old animation
				character.MountAnimation.Reset();

				// Change type of actor
				character.ActorType = Actor.Type.Character;
				// This runs only after the sprite containers have been reassigned to the new mount
				// and the rider's own MountAnimation has been reset, so the rider drops back to
				// its idle animation as a plain Character.
				character.ChangeAnimation(character.IdleAnimationName, true, false);
			} else {
				DisableLogging.Logger.LogError("HutongGames.PlayMaker.Actions.CharacterDismount::OnEnter(void): Invalid type for Character.");
			}

			Finish();
		}

	}
}
