/// <summary>
/// Mirrors the item tooltip for resources: sets name, description and a localized quantity line
/// from resource data or a reward, counts one open request, and resizes the tiled box to the
/// description.
/// </summary>
public class ResourceTooltip : BaseTooltip<ResourceTooltip>
{
    public TMPro.TextMeshPro Name;
    public TMPro.TextMeshPro Quantity;

    public void SetData(ResourceDataManager.ResourceData resourceData, int quantity = 0)
    {
        if (resourceData == null)
        {
            return;
        }

        Name.text = resourceData.LocalizedName;
        Description.text = resourceData.LocalizedDescription;

        // An explicit positive quantity wins; zero or less shows the owned amount from
        // PlayerManager, as owned/Capacity when the resource has a capacity, e.g. 40/100.
        if (quantity > 0)
        {
            Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", quantity);
        }
        else if (!resourceData.HasCapacity)
        {
            Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(resourceData.ID));
        }
        else
        {
            Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}/{1}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(resourceData.ID), resourceData.Capacity);
        }

        itemCounts++;
        // The mesh update must precede RefreshHeight, which reads Description's line count.
        Description.ForceMeshUpdate();
        RefreshHeight();
    }

    public void SetData(RewardDataManager.RewardData rewardData, bool useSubType)
    {
        if (useSubType)
        {
            // Delegating keeps the single itemCounts increment inside the resource overload; a
            // null ResourceData there returns early and nothing is counted, though the description
            // is still remeasured below.
            SetData(rewardData.ResourceData, rewardData.RawQuantity);
        }
        else
        {
            Name.text = rewardData.LocalizedName;
            Description.text = rewardData.LocalizedDescription;

            // Here zero counts as an explicit quantity; only a negative RawQuantity shows the
            // owned amount.
            if (rewardData.RawQuantity >= 0)
            {
                Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", rewardData.RawQuantity);
            }
            else if (!rewardData.ResourceData.HasCapacity)
            {
                Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(rewardData.ResourceData.ID));
            }
            else
            {
                Quantity.SetText("<#FFC304><size=9>" + I2.Loc.ScriptLocalization.Get("Other/Quantity", false) + ":</size></color> {0}/{1}", BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(rewardData.ResourceData.ID), rewardData.ResourceData.Capacity);
            }

            itemCounts++;
        }
        Description.ForceMeshUpdate();
        RefreshHeight();
    }
}
