/*
 * Looks up a reward by name and, if it is found, starts the treasure receive effect with it. The
 * effect gets the analytics context, mailbox source, treasure type and localized header. The
 * action then either finishes at once or waits for the effect's OnEffectComplete. An unknown
 * reward name finishes immediately, with no effect started and no save.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using I2.Loc;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class ReceiveTreasureReward : FsmStateAction {

		// Passed in
		[Tooltip("The name of the reward to receive.")]
		public FsmString RewardName;
		[Tooltip("The localization key for the header. If blank, no header will show.")]
		public FsmString HeaderLocalization;
		[Tooltip("The type of treasure to show. If None, no treasure will show.")]
		public ZoneDataManager.Treasure TreasureType;
		[Tooltip("If false, receive a finish event immediately.")]
		public FsmBool WaitForFinish;
		[Tooltip("Where the reward is being given (for analytics purposes).")]
		public FsmString ContextOfOffer;
		[Tooltip("The source of the reward being given (for the Mailbox).")]
		public FsmString SourceOfTransaction;

		public ReceiveTreasureReward() {
		}


		public override void Reset() {
			RewardName = null;
			HeaderLocalization = null;
			TreasureType = ZoneDataManager.Treasure.None;
			WaitForFinish = true;
			ContextOfOffer = null;
			SourceOfTransaction = null;
		}

		public override void OnEnter() {
			// Get reward data
			var rewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward(RewardName.Value);

			// Stop if the reward data doesn't exist
			if(rewardData == null) {
				Finish();
				return;
			}
				
			// HeaderLocalization is translated through ScriptLocalization.Get from I2 Localization
			// before it is handed to the effect.
			BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(rewardData, ContextOfOffer.Value, SourceOfTransaction.Value, TreasureType, ScriptLocalization.Get(HeaderLocalization.Value));
			// In both branches the profile is still saved afterwards, even when Finish has already
			// been called.
			if(WaitForFinish.Value) {
				BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete += HandleTreasureEffectComplete;
			} else {
				Finish();
			}

			// Save game!
			BanditsSingleton<PlayerManager>.Instance.Save();
		}

		void HandleTreasureEffectComplete() {
			BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete -= HandleTreasureEffectComplete;
			Finish();
		}

	}
}
