/*
 * A PlayMaker state action that, on entering its state, passes the configured tutorial type and
 * active flag to the player manager and then finishes at once.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class ActivateContextualTutorial : FsmStateAction
	{
		public FsmString Type;
		public FsmBool Active;
		
		public ActivateContextualTutorial() {
		}
		
		public override void Reset() {
			Type = null;
			Active = true;
		}

		public override void OnEnter()
		{
			PlayerManager.Instance.ActivateContextualTutorial(Type.Value, Active.Value);
			Finish();
		}
	}
}
