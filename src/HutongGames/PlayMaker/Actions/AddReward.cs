/*
 * Gifts a named reward when its state is entered. The reward is looked up by name, and a
 * transaction record is built from the analytics fields. The reward is then delivered with that
 * record and the mailbox source before the action finishes.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: General")]
	public class AddReward : FsmStateAction
	{
		[Tooltip("The name of the reward to gift to the player.")]
		public FsmString RewardName;
		[Tooltip("Whether or not to play an effect when the reward is gifted.")]
		public FsmBool PlayEffect;
		[Tooltip("The action being performed (for analytics purposes).")]
		public FsmString Type;
		[Tooltip("Where the reward is being given (for analytics purposes).")]
		public FsmString ContextOfOffer;
		[Tooltip("The source of the reward being given (for the Mailbox).")]
		public FsmString SourceOfTransaction;
		
		public AddReward() {
		}
		
		public override void Reset() {
			RewardName = null;
			PlayEffect = false;
			Type = null;
			ContextOfOffer = null;
			SourceOfTransaction = null;
		}

		public override void OnEnter()
		{
			RewardDataManager.RewardData reward = RewardDataManager.Instance.FindReward(RewardName.Value);
			// Type and ContextOfOffer fill the record's analytics fields, and this action always
			// tags the acquisition as Earned.
			PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord(Type.Value, ContextOfOffer.Value, PlayerManager.TransactionRecord.AcquireType.Earned, true);
			reward.DeliverReward(transaction, SourceOfTransaction.Value);
			Finish();
		}
	}
}
