/*
 * PlayMaker action that sets the duel UI's HoldDuelWin flag and keeps its state open until
 * OnDuelWin fires.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: Duel")]
	public class HoldAndWaitForDuelWin : FsmStateAction
	{
		public override void Reset()
		{

		}

		public override void OnEnter()
		{
			BanditsSingleton<DuelUIManager>.Instance.HoldDuelWin = true;
			BanditsSingleton<DuelUIManager>.Instance.OnDuelWin += this.HandleDuelWin;
		}

		private void HandleDuelWin()
		{
			// The handler is removed before Finish, so a later duel win will not call this action
			// again.
			BanditsSingleton<DuelUIManager>.Instance.OnDuelWin -= this.HandleDuelWin;
			this.Finish();
		}
	}
}
