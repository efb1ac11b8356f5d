/*
 * On state entry, activates the configured quest ID through the player manager and saves before
 * finishing, so the activation is stored straight away.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class ActivateQuest : FsmStateAction
	{
		[CheckForComponent(typeof(Actor))]
		[Tooltip("The quest ID to activate.")]
		public FsmInt QuestID;
		
		public ActivateQuest() {
		}
		
		public override void Reset() {
			QuestID = 0;
		}

		public override void OnEnter()
		{
			PlayerManager.Instance.ActivateQuest(QuestID.Value);
			PlayerManager.Instance.Save();
			Finish();
		}
	}
}
