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

        while (heroItems.Count < products.Count && ItemTemplate != null)
        {
            HeroItem item = Instantiate(ItemTemplate);
            item.transform.SetParent(transform, false);
            item.transform.localPosition = ItemTemplate.transform.localPosition + new Vector3(heroItems.Count * ItemSpacing, 0f, 0f);
            heroItems.Add(item);
        }

        for (int i = 0; i < heroItems.Count; i++)
        {
            bool used = i < products.Count;
            heroItems[i].gameObject.SetActive(used);
            if (used)
            {
                heroItems[i].SetData(products[i]);
            }
        }

        if (ItemTemplate != null)
        {
            ItemTemplate.gameObject.SetActive(false);
        }
    }
    #endregion
}
