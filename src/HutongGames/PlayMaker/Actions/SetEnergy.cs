/*
 * PlayMaker action that takes the main or opponent team from the duel manager, sets that team's
 * energy to the given value, has the duel UI redraw energy, and finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: Duel")]
	public class SetEnergy : FsmStateAction
	{
		[Tooltip("The Team to change the energy of.")]
		public TeamPosition TeamPosition;

		[Tooltip("The energy value to set to.")]
		public FsmInt Energy;

		public override void Reset()
		{
            this.TeamPosition = TeamPosition.Main;
            this.Energy = 0;
		}

		public override void OnEnter()
		{
			Team team = null;

            if(this.TeamPosition == TeamPosition.Main)
            {
                team = BanditsSingleton<DuelManager>.Instance.mainTeam;
            }
            else if(this.TeamPosition == TeamPosition.Opponent)
            {
                team = BanditsSingleton<DuelManager>.Instance.opponentTeam;
            }

            team.SetEnergy(this.Energy.Value);

            // The team's energy is changed directly on the team, so this refresh is what puts the
            // new value on screen.
            BanditsSingleton<DuelUIManager>.Instance.RefreshEnergy();

            this.Finish();
		}
	}
}
