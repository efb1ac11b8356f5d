using UnityEngine;

/// <summary>
/// The market (shop) menu: resources for gold, and heroes to hire.
/// </summary>
public class Market : BanditsBehaviour
{
    #region Public Enums
    public enum Page
    {
        Resources,
        Heroes,
    }
    #endregion

    #region Public Members
    public GameObject ResourcesPage;
    public ResourceItem ResourceTemplate;
    public HeroesPage HeroesPage;
    #endregion

    #region Private Members
    private readonly System.Collections.Generic.List<ResourceItem> resourceItems = new System.Collections.Generic.List<ResourceItem>();
    #endregion

    #region Public Properties
    public Page CurrentPage { get; private set; }

    public int FocusedResourceID { get; private set; }

    public bool IsOpen { get; private set; }

    public System.Collections.Generic.List<ResourceItem> ResourceItems
    {
        get { return resourceItems; }
    }
    #endregion

    #region Public Methods
    public void OpenMenu()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu);
        ShowPage(CurrentPage);
    }

    public void CloseMenu()
    {
        IsOpen = false;
        gameObject.SetActive(false);
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }

    public void OpenResourcesPage()
    {
        ShowPage(Page.Resources);
    }

    public void OpenHeroesPage()
    {
        ShowPage(Page.Heroes);
    }

    /// <summary>
    /// Shows the resources page with the given resource's products in view.
    /// </summary>
    public void MoveToResource(int resourceID)
    {
        FocusedResourceID = resourceID;
        ShowPage(Page.Resources);
    }

    /// <summary>
    /// Buys a resource product: its price in gold is paid, and the product's share of the storage is added.
    /// </summary>
    public bool PurchaseResource(MarketDataManager.ResourceProduct product)
    {
        ResourceDataManager.ResourceData resource = product.ResourceData;
        int amount = resource.HasCapacity ? Mathf.CeilToInt(resource.Capacity * product.Amount / 100f) : product.Amount;
        int price = BanditsSingleton<ResourceDataManager>.Instance.ResourceToGoldConversion(resource, amount);
        int goldID = BanditsSingleton<ResourceDataManager>.Instance.GoldID;

        if (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(goldID) < price)
        {
            BanditsSingleton<MoreGoldPopup>.Instance.OpenPopup(price);
            return false;
        }

        PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Purchase Resource", "Market", PlayerManager.TransactionRecord.AcquireType.Bought, true);
        BanditsSingleton<PlayerManager>.Instance.AddResource(goldID, -price, record, "Market");
        BanditsSingleton<PlayerManager>.Instance.AddResource(resource.ID, amount, record, "Market", OverflowType.Inbox);
        BanditsSingleton<PlayerManager>.Instance.Save();

        return true;
    }
    #endregion

    #region Private Methods
    private void ShowPage(Page page)
    {
        CurrentPage = page;

        if (ResourcesPage != null)
        {
            ResourcesPage.SetActive(page == Page.Resources);
        }
        if (page == Page.Resources && ResourceTemplate != null)
        {
            System.Collections.Generic.List<MarketDataManager.ResourceProduct> products = BanditsSingleton<MarketDataManager>.Instance.ResourceProducts;
            System.Collections.Generic.List<MarketDataManager.BanditsProduct> inAppProducts = BanditsSingleton<MarketDataManager>.Instance.InAppProducts.FindAll(x => x.CanPurchase());
            foreach (ResourceItem item in ResourceTemplate.transform.parent.ShowCopies(resourceItems, ResourceTemplate, products.Count + inAppProducts.Count, Vector3.zero))
            {
                int index = resourceItems.IndexOf(item);
                if (index < products.Count)
                {
                    item.SetData(products[index]);
                }
                else
                {
                    item.SetData(inAppProducts[index - products.Count]);
                }
            }
            ResourceTemplate.gameObject.SetActive(false);
        }
        if (HeroesPage != null)
        {
            HeroesPage.gameObject.SetActive(page == Page.Heroes);
            if (page == Page.Heroes)
            {
                HeroesPage.SetData();
            }
        }
    }
    #endregion
}
