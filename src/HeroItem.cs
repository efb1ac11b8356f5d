using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hero product in the market: its price on a spend button; a purchase draws the hero's rarity by the
/// product's chances, adds a hero of that rarity and plays the summon reveal.
/// </summary>
public class HeroItem : BanditsBehaviour
{
    #region Public Members
    public ResourcesSpendButton Button;
    public TMPro.TextMeshPro Label;
    public tk2dSprite Icon;
    #endregion

    #region Public Properties
    public MarketDataManager.HeroProduct Product { get; private set; }

    /// <summary>
    /// Whether the item can be bought now (the tutorial leaves only one active).
    /// </summary>
    public bool Active
    {
        get { return Button == null || Button.Enabled; }
        set
        {
            if (Button != null)
            {
                Button.Enabled = value;
            }
        }
    }
    #endregion

    #region Lifecycle
    private void Start()
    {
        if (Button != null)
        {
            Button.OnClickPreCheck += HandleClickPreCheck;
            Button.OnClickSuccess += HandleClickSuccess;
        }
    }

    private void OnDestroy()
    {
        if (Button != null)
        {
            Button.OnClickPreCheck -= HandleClickPreCheck;
            Button.OnClickSuccess -= HandleClickSuccess;
        }
    }
    #endregion

    #region Public Methods
    public void SetData(MarketDataManager.HeroProduct product)
    {
        Product = product;

        if (Label != null)
        {
            Label.text = product.LocalizedName;
        }

        if (Button != null)
        {
            if (product.ItemData != null)
            {
                Button.SetData(product.ItemData, product.Price);
            }
            else
            {
                Button.SetData(product.ResourceData, product.Price);
            }
        }
    }

    /// <summary>
    /// Draws the rarity of the hired hero by the product's chances (percentages).
    /// </summary>
    public static CharacterDataManager.Rarity DrawRarity(MarketDataManager.HeroProduct product, float roll)
    {
        float[] chances = { product.Common, product.Uncommon, product.Rare, product.Epic, product.Mythical };
        CharacterDataManager.Rarity[] rarities =
        {
            CharacterDataManager.Rarity.Common, CharacterDataManager.Rarity.Uncommon, CharacterDataManager.Rarity.Rare,
            CharacterDataManager.Rarity.Epic, CharacterDataManager.Rarity.Mythical
        };

        float total = 0f;
        foreach (float chance in chances)
        {
            total += chance;
        }

        float point = roll * total;
        for (int i = 0; i < chances.Length; i++)
        {
            if (point < chances[i])
            {
                return rarities[i];
            }
            point -= chances[i];
        }

        return product.Rarity;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// A hire needs room in the roster for its hero.
    /// </summary>
    private bool HandleClickPreCheck()
    {
        if (BanditsSingleton<RewardDataManager>.Instance.FindReward("RandomHero").CanReward())
        {
            return true;
        }

        BanditsSingleton<HeroCapacityPopup>.Instance.OpenPopup();
        return false;
    }

    private void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        string heroClass = BanditsSingleton<TownManager>.Initialized ? BanditsSingleton<TownManager>.Instance.SeededClass : null;
        CharacterDataManager.Tier heroTier = CharacterDataManager.Tier.None;

        if (!string.IsNullOrEmpty(heroClass))
        {
            heroTier = BanditsSingleton<TownManager>.Instance.SeededTier;
            BanditsSingleton<TownManager>.Instance.ResetHeroPurchase();
        }
        else
        {
            CharacterDataManager.Rarity rarity = DrawRarity(Product, Random.value);
            List<CharacterDataManager.ClassData> classes = BanditsSingleton<CharacterDataManager>.Instance.PlayableClasses().FindAll(x => x.Rarity == rarity);
            if (classes.Count == 0)
            {
                classes = BanditsSingleton<CharacterDataManager>.Instance.PlayableClasses();
            }

            CharacterDataManager.ClassData classData = classes[Random.Range(0, classes.Count)];
            heroClass = classData.Character.Name;
            heroTier = CharacterDataManager.StartRank(classData.Rarity);
        }

        transactionRecord.SetData("Hire Hero", "Market", PlayerManager.TransactionRecord.AcquireType.Earned);
        BanditsSingleton<PlayerManager>.Instance.AddHero(heroClass, heroTier, transactionRecord, "Market");
        BanditsSingleton<PlayerManager>.Instance.Save();

        BanditsSingleton<HeroSummon>.Instance.BeginEffect(heroClass, heroTier);
    }
    #endregion
}
