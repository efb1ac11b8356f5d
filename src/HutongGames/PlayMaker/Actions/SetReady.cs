/*
 * PlayMaker action that looks up a hero by index on the main or opponent team, sets its ready
 * value, and then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: Duel")]
	public class SetReady : FsmStateAction
	{
		[Tooltip("The Team that the hero is on.")]
		public TeamPosition TeamPosition;

		[Tooltip("The hero index.")]
		public FsmInt Index;

		[Tooltip("The ready value to set to.")]
		public FsmFloat Ready;

		public override void Reset()
		{
			this.TeamPosition = TeamPosition.Main;
            this.Index = 0;
            this.Ready = 0f;
		}

		public override void OnEnter()
		{
			Team team = null;
			if (this.TeamPosition == TeamPosition.Main)
			{
				team = BanditsSingleton<DuelManager>.Instance.mainTeam;
			}
			else if (this.TeamPosition == TeamPosition.Opponent)
			{
				team = BanditsSingleton<DuelManager>.Instance.opponentTeam;
			}
			
            // An index at or past the hero count is skipped. With 3 heroes, an Index of 3 changes
            // nothing, and the action still finishes.
            if(this.Index.Value < team.Heroes.Count)
            {
                team.Heroes[this.Index.Value].SetReady(this.Ready.Value);
            }
			
			this.Finish();
		}
	}
}
