using UnityEngine;

/// <summary>
/// A reward waiting in the inbox, with its claim button.
/// </summary>
public class InboxItem : BanditsBehaviour
{
    public TMPro.TextMeshPro Label;
    public tk2dSprite Icon;
    public BaseButton ClaimButton;

    public InboxProfile inboxProfile { get; private set; }

    public void SetData(InboxProfile profile)
    {
        inboxProfile = profile;

        RewardDataManager.RewardData reward = BanditsSingleton<RewardDataManager>.Instance.FindReward(profile.RewardID);
        if (Label != null && reward != null)
        {
            Label.text = reward.LocalizedName + " x" + profile.Quantity;
        }
    }

    /// <summary>
    /// Does what the claim button does.
    /// </summary>
    public void HandleClaimClick()
    {
        BanditsSingleton<Inbox>.Instance.Collect(inboxProfile);
    }
}
