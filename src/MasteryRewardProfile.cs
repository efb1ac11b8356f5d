/*
 * One mastery reward counter: a reward id and how many times it was collected, with both setters
 * wrapped in PlayerManager's PerformHashCheck.
 */
using UnityEngine;

[System.Serializable]
public class MasteryRewardProfile
{
	[SerializeField]
	protected int rewardID;
	[SerializeField]
	protected int amountCollected;

	public MasteryRewardProfile() {}

	/// <summary>
	/// Assigns through the RewardID setter, so constructing with an id already calls
	/// PerformHashCheck and needs PlayerManager's instance.
	/// </summary>
	public MasteryRewardProfile(int rewardID) {
		RewardID = rewardID;
	}

	public int RewardID {
		get { return rewardID; }
		set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
				    rewardID = value;
                }, 
            true);
		}
	}

	public int AmountCollected {
		get { return amountCollected; }
		set {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
				    amountCollected = value;
                }, 
            true);
		}
	}
}
