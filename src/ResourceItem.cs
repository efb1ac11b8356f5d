using UnityEngine;

/// <summary>
/// A resource product in the market: a share of the resource's storage, bought for gold by a tap.
/// </summary>
public class ResourceItem : BanditsBehaviour
{
    #region Public Members
    public TMPro.TextMeshPro Label;
    #endregion

    #region Public Properties
    public MarketDataManager.ResourceProduct Product { get; private set; }
    #endregion

    #region Public Methods
    public void SetData(MarketDataManager.ResourceProduct product)
    {
        Product = product;

        if (Label != null)
        {
            Label.text = product.LocalizedName;
        }
    }

    public void HandleClick()
    {
        BanditsSingleton<TownUIManager>.Instance.MarketMenu.PurchaseResource(Product);
    }
    #endregion
}
