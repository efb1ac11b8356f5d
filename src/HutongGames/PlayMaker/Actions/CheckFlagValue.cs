/*
 * Reads a named player flag from the player manager and stores it in a bool FSM variable,
 * finishing at once so later actions can read the result.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class CheckFlagValue : FsmStateAction
	{
		[RequiredField]
		public FsmString Flag;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool BoolVariable;
		
		public CheckFlagValue() {
		}
		
		public override void OnEnter()
		{
			bool flagStatus = PlayerManager.Instance.FindFlag(Flag.Value);
			
			BoolVariable.Value = flagStatus;
			Finish();
		}
	}
}
