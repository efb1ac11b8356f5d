/// <summary>
/// Fills the item tooltip from item data or a reward, builds a localized quantity line, counts one
/// request for CloseTooltip, and refits the tiled box to the description's wrapped line count.
/// </summary>
public class ItemTooltip : BaseTooltip<ItemTooltip>
{
    public TMPro.TextMeshPro Name;
    public TMPro.TextMeshPro Quantity;

    public void SetData(ItemDataManager.ItemData itemData, int quantity = 0)
    {
        if (itemData == null)
        {
            return;
        }

        Name.text = itemData.LocalizedName;
        Description.text = itemData.LocalizedDescription;

        // A positive quantity argument is shown as given; otherwise the player's owned count is
        // shown, followed by /Capacity for items with a capacity, e.g. 3/10.
        if (quantity > 0)
        {
            Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", quantity);
        }
        else if (!itemData.HasCapacity)
        {
            Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(itemData.ID));
        }
        else
        {
            Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}/{1}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(itemData.ID), itemData.Capacity);
        }

        itemCounts++;
        // Meshing before RefreshHeight makes the line count reflect the new text.
        Description.ForceMeshUpdate();
        RefreshHeight();
    }

    public void SetData(RewardDataManager.RewardData rewardData, bool useSubType)
    {
        // The sub-type path delegates, so itemCounts is incremented inside it; a RawQuantity of 0
        // or less there falls back to the owned count.
        if (useSubType)
        {
            SetData(rewardData.ItemData, rewardData.RawQuantity);
        }
        else
        {
            Name.text = rewardData.LocalizedName;
            Description.text = rewardData.LocalizedDescription;

            // Unlike the item path, a RawQuantity of exactly 0 is shown as 0 here; only negative
            // values fall back to the owned count.
            if (rewardData.RawQuantity >= 0)
            {
                Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", rewardData.RawQuantity);
            }
            else if (!rewardData.ItemData.HasCapacity)
            {
                Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(rewardData.ItemData.ID));
            }
            else
            {
                Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}/{1}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(rewardData.ItemData.ID), rewardData.ItemData.Capacity);
            }

            itemCounts++;
        }
        Description.ForceMeshUpdate();
        RefreshHeight();
    }
}
