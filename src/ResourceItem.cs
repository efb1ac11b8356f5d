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

    /// <summary>An in-app product (gold, the starter pack) in place of a resource product.</summary>
    public MarketDataManager.BanditsProduct InAppProduct { get; private set; }
    #endregion

    #region Public Methods
    public void SetData(MarketDataManager.BanditsProduct product)
    {
        Product = null;
        InAppProduct = product;

        if (Label != null)
        {
            Label.text = product.Name;
        }
    }

    public void SetData(MarketDataManager.ResourceProduct product)
    {
        Product = product;
        InAppProduct = null;

        if (Label != null)
        {
            Label.text = product.LocalizedName;
        }
    }

    public void HandleClick()
    {
        if (InAppProduct != null)
        {
            BanditsSingleton<PurchaseManager>.Instance.AttemptPurchaseProduct(InAppProduct.Product, "Market", null);
            return;
        }

        BanditsSingleton<TownUIManager>.Instance.MarketMenu.PurchaseResource(Product);
    }
    #endregion
}
