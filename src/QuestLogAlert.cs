/*
 * Shows this object only while the player has a completed or new quest, rechecked on each
 * quest-log update.
 */
using UnityEngine;

public class QuestLogAlert : BanditsBehaviour {
	#region Initialization
	private void Start() {
		BanditsSingleton<PlayerManager>.Instance.OnQuestLogUpdate += HandleQuestLogUpdate;
		// Initial check; the handler ignores its argument.
		HandleQuestLogUpdate(null);
	}
	#endregion

	#region Destruction
	private void OnDestroy() {
		if (BanditsSingleton<PlayerManager>.Initialized) {
			BanditsSingleton<PlayerManager>.Instance.OnQuestLogUpdate -= HandleQuestLogUpdate;
		}
	}
	#endregion

	#region QuestLog
	private void HandleQuestLogUpdate(QuestProfile questProfile) {
		if (BanditsSingleton<PlayerManager>.Instance.HasCompletedQuest() || BanditsSingleton<PlayerManager>.Instance.HasNewQuest()) {
			ToggleAlert(true);
		}
		else {
			ToggleAlert(false);
		}
	}
	#endregion

	#region Visibility
	private void ToggleAlert(bool toggle) {
		// The subscription outlives deactivation, so a later update can reactivate the object.
		gameObject.SetActive(toggle);
	}
	#endregion
}
