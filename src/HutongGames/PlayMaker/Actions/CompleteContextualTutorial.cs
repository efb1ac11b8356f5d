/*
 * Marks a contextual tutorial type as completed and saves, but only when the player manager
 * reports it as not yet completed, so repeat entries skip the save.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class CompleteContextualTutorial : FsmStateAction
	{
		public FsmString Type;
		
		public CompleteContextualTutorial() {
		}
		
		public override void Reset() {
			Type = null;
		}

		public override void OnEnter()
		{
			if (!PlayerManager.Instance.IsContextualTutorialCompleted(Type.Value)) {
				PlayerManager.Instance.CompleteContextualTutorial(Type.Value);
				PlayerManager.Instance.Save();
			}
			
			Finish();
		}
	}
}
