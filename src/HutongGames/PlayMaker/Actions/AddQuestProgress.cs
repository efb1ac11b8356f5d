/*
 * On state entry, adds questProgress to the quest named by questID through the player manager,
 * saves, and finishes in the same step.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class AddQuestProgress : FsmStateAction
	{
		[CheckForComponent(typeof(Actor))]
		[Tooltip("The quest ID to add the progress to.")]
		public FsmInt questID;
		[Tooltip("The progress to add to the quest.")]
		public FsmInt questProgress;
		
		public AddQuestProgress() {
		}
		
		public override void Reset() {
			questID = 0;
			questProgress = 0;
		}

		public override void OnEnter()
		{
			// The save comes right after the progress change, so the new value is stored before
			// the state moves on.
			PlayerManager.Instance.AddQuestProgress(questID.Value, questProgress.Value);
			PlayerManager.Instance.Save();
			Finish();
		}
	}
}
