using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class WaitForPvPSearchResult : FsmStateAction {

		// Passed in
		public WoodPopup BonusesPopup;
		public WoodPopup ErrorTeam;
		public WoodPopup ErrorRival;


		public WaitForPvPSearchResult() {
		}

		public override void OnEnter() {
			// Add both delegates
			BonusesPopup.OnOpen += HandleSuccess;
			ErrorTeam.OnOpen += HandleTeamError;
			ErrorRival.OnOpen += HandleRivalError;
		}


		void HandleSuccess() {
			BonusesPopup.OnOpen -= HandleSuccess;
			Finish();
		}

		void HandleTeamError() {
			ErrorTeam.OnOpen -= HandleTeamError;
			Fsm.Event("TeamError");
		}

		void HandleRivalError() {
			ErrorRival.OnOpen -= HandleRivalError;
			Fsm.Event("RivalError");
		}
	}
}
