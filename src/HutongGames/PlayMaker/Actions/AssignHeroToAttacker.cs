/*
 * On state entry, takes the hero at HeroIndex in the player's roster, assigns it as attacker for
 * team TeamIndex, saves, and finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class AssignHeroToAttacker : FsmStateAction
	{
		[Tooltip("The name of the reward to gift to the player.")]
		public FsmInt HeroIndex;
		[Tooltip("Whether or not to play an effect when the reward is gifted.")]
		public FsmInt TeamIndex;
		
		public AssignHeroToAttacker() {
		}
		
		public override void Reset() {
			HeroIndex = 0;
			TeamIndex = 0;
		}

		public override void OnEnter()
		{
			// HeroIndex is a position in ProfileData.Roster, so it must lie within the roster's
			// bounds.
			PlayerManager.Instance.AssignAttacker(PlayerManager.Instance.ProfileData.Roster[HeroIndex.Value], TeamIndex.Value);
			PlayerManager.Instance.Save();
			Finish();
		}
	}
}
