/*
 * Makes the given GameObject's ZoneActor the zone's leader and finishes immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Zone")]
	public class SetLeader : FsmStateAction {
        [CheckForComponent(typeof(ZoneActor))]
		[Tooltip("The GameObject that contains the ZoneActor script.")]
		public FsmGameObject Actor;
		
		public override void Reset() {
			Actor = null;
		}
		
		public override void OnEnter() {
			// If the object has no ZoneActor, GetComponent returns null and the leader is set to
			// null.
			ZoneActor zoneActorComponent = Actor.Value.GetComponent<ZoneActor>();
			ZoneManager.Instance.Leader = zoneActorComponent;
			
			Finish();
		}
	}
}
