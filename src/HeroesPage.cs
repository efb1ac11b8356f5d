using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The market's page of heroes to hire: one HeroItem a hero product.
/// </summary>
public class HeroesPage : BanditsBehaviour
{
    #region Public Members
    public HeroItem ItemTemplate;
    public float ItemSpacing = 120f;
    #endregion

    #region Private Members
    private readonly List<HeroItem> heroItems = new List<HeroItem>();
    #endregion

    #region Public Properties
    public List<HeroItem> HeroItems
    {
        get { return heroItems; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Builds an item for each hero product of the market.
    /// </summary>
    public void SetData()
    {
        List<MarketDataManager.HeroProduct> products = BanditsSingleton<MarketDataManager>.Instance.HeroProducts;

        transform.ShowCopies(heroItems, ItemTemplate, products.Count, new Vector3(ItemSpacing, 0f, 0f));
        for (int i = 0; i < products.Count && i < heroItems.Count; i++)
        {
            heroItems[i].SetData(products[i]);
        }

        if (ItemTemplate != null)
        {
            ItemTemplate.gameObject.SetActive(false);
        }
    }
    #endregion
}
