/*
 * Shows the next PvP reward's name and icon, plus how many more badges the player needs to reach
 * it.
 */
using TMPro;

public class NextPrize : BanditsBehaviour
{
    public TextMeshPro Name;

    public IconBox IconBox;

    public IconAlignment BadgeCount;

    public void SetData(PvPDataManager.PvPRewardData rewardData)
    {
        Name.text = rewardData.RewardData.LocalizedName;
        this.IconBox.SetData(rewardData.RewardData, false, rewardData.RewardData.RawQuantity, BanditsUtils.IconType.Medium);

        // The badge count is the requirement minus the badges owned; for example, 50 required and
        // 30 owned shows 20.
        BadgeCount.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.BadgeID),
            rewardData.Requirement - BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.BadgeID),
            BanditsUtils.IconType.Small, true);
    }
}
