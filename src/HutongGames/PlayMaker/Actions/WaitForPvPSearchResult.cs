/*
 * Waits for whichever of three popups opens first: the bonuses popup finishes this PlayMaker
 * action, while a team or rival error popup sends a TeamError or RivalError event.
 */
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
			RemoveHandlers();
			Finish();
		}

		void HandleTeamError() {
			RemoveHandlers();
			Fsm.Event("TeamError");
		}

		void HandleRivalError() {
			RemoveHandlers();
			Fsm.Event("RivalError");
		}

		/// <summary>
		/// Every handler calls this first, so a popup opening later cannot fire this action again
		/// after it has ended.
		/// </summary>
		void RemoveHandlers() {
			BonusesPopup.OnOpen -= HandleSuccess;
			ErrorTeam.OnOpen -= HandleTeamError;
			ErrorRival.OnOpen -= HandleRivalError;
		}
	}
}
