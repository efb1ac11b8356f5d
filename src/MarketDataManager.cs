/*
 * Turns three CSV tables (in-app offers, hero offers and resource offers) into product lists kept
 * on a singleton. The text comes either from bundled text assets, in the editor only, or from
 * strings passed in by the server. Each parser rebuilds its list from scratch, skips the header
 * row, reads cells by column index and keeps a row only when KongregateManager accepts its A/B
 * test name and group. Rows resolve names through RewardDataManager, ResourceDataManager and
 * ItemDataManager while being parsed, so those managers must already hold their data. The in-app
 * parser also refills PurchaseManager's product set, and each BanditsProduct reports its purchase
 * outcomes to KongregateManager.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class MarketDataManager : BanditsSingleton<MarketDataManager>
{
    /// <summary>
    /// Read only by ParseLocal, and only in the editor. In builds the server strings passed to
    /// ParseServer are the only source.
    /// </summary>
    public TextAsset InAppCSV;
    public TextAsset HeroCSV;
    public TextAsset ResourceCSV;

    /// <summary>
    /// Each of the three lists stays null until its parser has run. The Find methods below
    /// dereference them, so a parse must come first.
    /// </summary>
    public List<BanditsProduct> InAppProducts { get; private set; }
    public List<HeroProduct> HeroProducts { get; private set; }
    public List<ResourceProduct> ResourceProducts { get; private set; }

    /// <summary>
    /// Outside the editor this does nothing, and the lists keep whatever the last ParseServer call
    /// produced.
    /// </summary>
    public void ParseLocal()
    {
        if (Application.isEditor)
        {
            ParseInAppProducts(InAppCSV.text);
            ParseHeroProducts(HeroCSV.text);
            ParseResourceProducts(ResourceCSV.text);
        }
    }

    /// <summary>
    /// goldText is the in-app table. The hero and resource parsers do not depend on the in-app
    /// result, so the order of the three calls only matters for the dependencies each parser has on
    /// other managers.
    /// </summary>
    public void ParseServer(string goldText, string heroText, string resourceText)
    {
        ParseInAppProducts(goldText);
        ParseHeroProducts(heroText);
        ParseResourceProducts(resourceText);
    }

    /// <summary>
    /// Parses the in-app table, registers every accepted row with PurchaseManager, then either asks
    /// the store for prices or fills in placeholder prices.
    /// </summary>
    private void ParseInAppProducts(string csvText)
    {
        // Clearing first keeps PurchaseManager's product set in step with InAppProducts, which is
        // also replaced on the next line, so a repeat parse starts from empty on both sides.
        PurchaseManager.Instance.ClearProducts();

        InAppProducts = new List<BanditsProduct>();

        List<string> productsToActivate = new List<string>();

        List<List<string>> productData = CSVParser.Parse(csvText);

        // Starts at 1 because row 0 is the header row.
        for (int i = 1; i < productData.Count; ++i)
        {
            int id = 0;
            string name = null;
            string localizationKey = null;
            bool online = false;
            Type type = Type.Basic;
            Activation activation = Activation.Always;
            string icon = null;
            int start = 0;
            int end = 0;
            List<RewardDataManager.RewardData> rewards = new List<RewardDataManager.RewardData>();
            string calloutLocalization = null;
            string bonusPercentage = null;
            string product = null;
            int kreds = 0;
            string abTestName = null;
            string abTestGroup = null;

            List<string> productLine = productData[i];
            // Unlike the hero and resource parsers, this loop does not skip empty cells. The id,
            // start, end and kreds columns must therefore hold integers, and type and activation
            // must hold enum names, or the Parse calls throw. Cells past the end of a short row
            // leave the defaults above.
            for (int j = 0; j < productLine.Count; ++j)
            {
                switch (j)
                {
                    case 0:
                        id = int.Parse(productLine[j]);
                        break;
                    case 1:
                        name = productLine[j];
                        break;
                    case 2:
						localizationKey = productLine[j];
                        break;
                    case 3:
                        // The comparison is exact and case-sensitive: only "Yes" sets online, and
                        // any other text, including "yes", leaves it false.
                        if (productLine[j].Equals("Yes"))
                        {
                            online = true;
                        }
                        else
                        {
                            online = false;
                        }
                        break;
					case 4:
						// Enum.Parse matches names case-sensitively. "InAppPurchase" yields the
						// same value as Basic, because it is declared as an alias.
						type = (Type) Enum.Parse(typeof(Type), productLine[j]);
						break;
					case 5:
						activation = (Activation) Enum.Parse(typeof(Activation), productLine[j]);
						break;
					case 6:
						icon = productLine[j];
						break;
					case 7:
						start = int.Parse(productLine[j]);
						break;
					case 8:
						end = int.Parse(productLine[j]);
						break;
					// Rewards come in three name/value pairs in columns 9–10, 11–12 and 13–14, and
					// the odd columns are never read by their own case. For example, if column 9
					// holds "Gold" and column 10 holds "500", the row gets a clone of the "Gold"
					// reward built with "500". A blank name column drops that pair.
					case 10:
					case 12:
					case 14:
                        if (!string.IsNullOrEmpty(productLine[j - 1]))
                        {
                            RewardDataManager.RewardData rewardData = RewardDataManager.Instance.FindReward(productLine[j - 1]);

                            rewards.Add(RewardDataManager.Instance.CreateRewardClone(rewardData, productLine[j], true));
                        }
						break;
					case 15:
						calloutLocalization = productLine[j];
						break;
					case 16:
						bonusPercentage = productLine[j];
						break;
					// Column 18 is the store SKU. It becomes BanditsProduct.Product, which
					// HandleProductReceived matches on.
					case 18:
						product = productLine[j];
                        productsToActivate.Add(productLine[j]);
						break;
					case 20:
						kreds = int.Parse(productLine[j]);
						break;
                    case 24:
                        abTestName = productLine[j];
                        break;
                    case 25:
                        abTestGroup = productLine[j];
                        break;
				}
			}

            // Only rows that pass the check are registered with PurchaseManager and added to
            // InAppProducts. When the A/B columns are absent, abTestName and abTestGroup are
            // passed as null.
            if (KongregateManager.Instance.CheckABTestGroup(abTestName, "InAppProducts", abTestGroup))
            {
            BanditsProduct banditsProduct = new BanditsProduct(id, name, localizationKey, online, type, activation, icon, start, end, rewards, calloutLocalization, bonusPercentage, product, kreds);

            PurchaseManager.Instance.AddProduct(banditsProduct);

            InAppProducts.Add(banditsProduct);
        }
        }

        // With purchases turned off in the debug profile, no store request is made. Each product's
        // display name becomes its table Name and its price the literal "Free", with empty
        // description, currency and type.
        if (!DebugProfile.Instance.UseInAppPurchases)
        {
            for (int i = 0; i < InAppProducts.Count; ++i)
            {
                InAppProducts[i].SetProductData(InAppProducts[i].Name, string.Empty, "Free", string.Empty, string.Empty);
            }
        }
        else
        {
            PurchaseManager.Instance.RequestProducts();
        }
    }

	/// <summary>
	/// Fills the store-side data of the product whose SKU equals productId. An unknown SKU is
	/// logged and ignored.
	/// </summary>
	private void HandleProductReceived(string productId, string name, string description, string price, string currencyCode, string type)
	{
		BanditsProduct banditsProduct = InAppProducts.Find(x => x.Product.Equals(productId));

		if (banditsProduct == null)
		{
			DisableLogging.Logger.LogError("MarketDataManager::SetProductData(string, string, string, string, string, string): Static data not found for product SKU: " + productId);
			return;
		}

        // A fixed suffix is removed from the store name before it is stored. For example, "Gold
        // Pack" followed by that suffix becomes "Gold Pack", and a name without the suffix passes
        // through unchanged.
        string localizedName = name;
        localizedName = localizedName.Replace(" (Little Bandits)", string.Empty);

		banditsProduct.SetProductData(localizedName, description, price, currencyCode, type);
	}

	/// <summary>
	/// Parses the hero offer table into HeroProducts. Columns 0–14 and 16–18 are read, and column
	/// 15 is ignored.
	/// </summary>
	private void ParseHeroProducts(string csvText)
	{
		HeroProducts = new List<HeroProduct>();
		
		List<List<string>> productData = CSVParser.Parse(csvText);

		for (int i = 1; i < productData.Count; ++i)
		{
            int id = 0;
            string name = null;
            int price = 0;
            ResourceDataManager.ResourceData resourceData = null;
            ItemDataManager.ItemData itemData = null;
            bool swapGold = false;
			string icon = null;		
			string background = null;
			string calloutLocalization = null;
			CharacterDataManager.Rarity rarity = CharacterDataManager.Rarity.None;		
			float common = 0;
			float uncommon = 0;
			float rare = 0;
			float epic = 0;
			float mythical = 0;
			string localizationKey = null;
            string abTestName = null;
            string abTestGroup = null;
			
            List<string> productLine = productData[i];
			for (int j = 0; j < productLine.Count; ++j)
			{
				// Skipping blank cells keeps each variable's default, so numeric, enum and lookup
				// columns may be left empty without a parse error. For example, a blank rarity
				// stays Rarity.None.
				if (productLine[j].Length == 0)
				{
					continue;
				}

				switch (j)
				{
					case 0:
						id = int.Parse(productLine[j]);
						break;
                    case 1:
                        name = productLine[j];
                        break;
                    case 2:
                        price = int.Parse(productLine[j]);
                        break;
                    case 3:
                        // The resource and item columns are resolved by name here, and the result
                        // is stored as returned by the lookup.
                        resourceData = ResourceDataManager.Instance.FindResource(productLine[j]);
                        break;
                    case 4:
                        itemData = ItemDataManager.Instance.FindItem(productLine[j]);
                        break;
                    // Only the exact text "Yes" sets swapGold. Any other non-empty text leaves it
                    // false.
                    case 5:
                        if (productLine[j].Equals("Yes"))
                        {
                            swapGold = true;
                        }
                        break;
					case 6:
						icon = productLine[j];
						break;
					case 7:
						background = productLine[j];
						break;
					case 8:
						calloutLocalization = productLine[j];
						break;
					case 9:
						rarity = (CharacterDataManager.Rarity) Enum.Parse(typeof(CharacterDataManager.Rarity), productLine[j]);
						break;
					case 10:
						// The five rarity columns go through BanditsUtils.ParsePercent and are
						// stored as floats in the order common, uncommon, rare, epic, mythical.
						common = BanditsUtils.ParsePercent(productLine[j]);
						break;
					case 11:
						uncommon = BanditsUtils.ParsePercent(productLine[j]);
						break;
					case 12:
						rare = BanditsUtils.ParsePercent(productLine[j]);
						break;
					case 13:
						epic = BanditsUtils.ParsePercent(productLine[j]);
						break;
					case 14:
						mythical = BanditsUtils.ParsePercent(productLine[j]);
						break;
					case 16:
						localizationKey= productLine[j];
						break;
                    case 17:
                        abTestName = productLine[j];
                        break;
                    case 18:
                        abTestGroup = productLine[j];
                        break;
				}
			}

            // The A/B filter uses the table name "HeroProducts". Rejected rows are simply not
            // added.
            if (KongregateManager.Instance.CheckABTestGroup(abTestName, "HeroProducts", abTestGroup))
            {
                HeroProducts.Add(
                    new HeroProduct(
                        id, 
                        name, 
                        price,
                        resourceData,
                        itemData,
                        swapGold,
                        icon, 
                        background, 
                        calloutLocalization, 
                        rarity, 
                        common, 
                        uncommon, 
                        rare, 
                        epic, 
                        mythical, 
                        localizationKey));
			}
        }
	}

	/// <summary>
	/// Parses the resource offer table into ResourceProducts, using the same blank-cell skipping
	/// and A/B filtering as the hero table.
	/// </summary>
	private void ParseResourceProducts(string csvText)
	{
		ResourceProducts = new List<ResourceProduct>();
		
		List<List<string>> productData = CSVParser.Parse(csvText);

		for (int i = 1; i < productData.Count; ++i)
		{
            int id = 0;
            string name = null;				
            int amount = 0;
			ResourceDataManager.ResourceData resourceData = null;
			string icon = null;			
            string localizationKey = null;
            string abTestName = null;
            string abTestGroup = null;
			
            List<string> productLine = productData[i];
			for (int j = 0; j < productLine.Count; ++j)
			{
				if (productLine[j].Length == 0)
				{
					continue;
				}

				switch (j)
				{
					case 0:
						id = int.Parse(productLine[j]);
						break;
                    case 1:
                        name = productLine[j];
                        break;
                    case 2:
                        // The float returned by ParsePercent is cast to int, which truncates
                        // toward zero. For example, a result of 12.9 becomes an Amount of 12.
                        amount = (int) BanditsUtils.ParsePercent(productLine[j]);
                        break;
                    case 3:
                        resourceData = ResourceDataManager.Instance.FindResource(productLine[j]);
                        break;
					case 4:
						icon = productLine[j];
						break;
					case 5:
						localizationKey= productLine[j];
						break;
                    case 6:
                        abTestName = productLine[j];
                        break;
                    case 7:
                        abTestGroup = productLine[j];
                        break;
				}
			}

            if (KongregateManager.Instance.CheckABTestGroup(abTestName, "ResourceProducts", abTestGroup))
            {
                ResourceProducts.Add(new ResourceProduct(id, name, amount, resourceData, icon, localizationKey));
            }
        }
	}

    /// <summary>
    /// Matches the table Name from column 1, not the store SKU. Returns the first match when names
    /// repeat, and null when there is none.
    /// </summary>
    public BanditsProduct FindInAppProduct(string productName)
    {
        return InAppProducts.Find(x => x.Name.Equals(productName));
    }

    public ResourceProduct FindResourceProduct(string productName)
    {
        return ResourceProducts.Find(x => x.Name.Equals(productName));
    }

    public HeroProduct FindHeroProduct(string productName)
    {
        return HeroProducts.Find(x => x.Name.Equals(productName));
    }

    /// <summary>
    /// InAppPurchase is an alias with the same underlying value as Basic, so the two compare equal,
    /// and only OneTime gets special handling.
    /// </summary>
    public enum Type
    {
		Basic,
        OneTime,
        InAppPurchase = Basic
    }

    /// <summary>
    /// Permanent shares Always's value, so CanPurchase treats it as always available.
    /// </summary>
    public enum Activation
    {
		Always,
		Level,
        Time,
        Permanent = Always
    }

    /// <summary>
    /// In-app offer built from one CSV row. The base class receives the display name and store SKU;
    /// the remaining fields drive availability, delivery and localized text. contextOfOffer, used
    /// in the callbacks below, is inherited and is not set in this class.
    /// </summary>
    public class BanditsProduct : PurchaseManager.InAppProduct
    {
        private string localizationKey;
        private string calloutLocalization;
        private string bonusPercentage;

		public BanditsProduct(int id, string name, string localizationKey, bool online, Type type, Activation activation, string icon, int start, int end, List<RewardDataManager.RewardData> rewards, string calloutLocalization, string bonusPercentage, string product, int kreds) : base(name, product)
        {
			ID = id;
			this.localizationKey = localizationKey;
            Online = online;
			Type = type;
			Activation = activation;
			Icon = icon;
			Start = start;
			End = end;
			Rewards = rewards;
			this.calloutLocalization = calloutLocalization;
			this.bonusPercentage = bonusPercentage;
            Kreds = kreds;
        }

		public int ID { get; private set; }

        public bool Online { get; private set; }

		public Type Type { get; private set; }

		public Activation Activation { get; private set; }

		public string Icon { get; private set; }

		public int Start { get; private set; }

		public int End { get; private set; }

		public List<RewardDataManager.RewardData> Rewards { get; private set; }

		public int Kreds { get; private set; }

		public string LocalizedName
		{
			get
			{
				return ScriptLocalization.Get("InAppProductNames/" + localizationKey);
			}
		}

		public string LocalizedDescription
		{
			get
			{
				return ScriptLocalization.Get("InAppProductDescriptions/" + localizationKey);
			}
		}

		public string LocalizedCallout
		{
			get
			{
				if (string.IsNullOrEmpty(calloutLocalization))
				{
					return null;
				}
				return ScriptLocalization.Get("MarketCallouts/" + calloutLocalization);
			}
		}

		/// <summary>
		/// Returns null when the bonus column was blank. Otherwise bonusPercentage is placed into
		/// the "percent" parameter of the "MarketCallouts/FreeGold" text.
		/// </summary>
		public string LocalizedBonus
		{
			get
			{
				if (string.IsNullOrEmpty(bonusPercentage))
				{
					return null;
				}
				return BanditsUtils.ParseStringParam(ScriptLocalization.Get("MarketCallouts/FreeGold"), "percent", bonusPercentage);
			}
		}

        /// <summary>
        /// The base purchase runs first, then the start is reported to KongregateManager with SKU,
        /// name and context.
        /// </summary>
        public override void StartPurchase(string contextOfOffer)
        {
            base.StartPurchase(contextOfOffer);

            KongregateManager.Instance.StartPurchase(Product, Name, contextOfOffer);
        }

        /// <summary>
        /// A cancellation is reported through the same failure call as an outright failure, with no
        /// transaction id.
        /// </summary>
        public override void HandlePurchaseCancelled(string message)
        {
            base.HandlePurchaseCancelled(message);

            KongregateManager.Instance.FinishPurchaseFailure(null, Name, contextOfOffer, message);
        }

        public override void HandlePurchaseFailed(string message)
        {
            base.HandlePurchaseFailed(message);

            KongregateManager.Instance.FinishPurchaseFailure(null, Name, contextOfOffer, message);
        }

        public override void HandlePurchaseError(string message)
        {
            base.HandlePurchaseError(message);

        }

        /// <summary>
        /// Success is reported only after validation, carrying the store's transaction identifier.
        /// </summary>
        public override void HandlePurchaseValidationSuccess(string transactionIdentifier)
        {
            base.HandlePurchaseValidationSuccess(transactionIdentifier);

            KongregateManager.Instance.FinishPurchaseSuccess(transactionIdentifier, Name, contextOfOffer, null);
        }

        public override void HandlePurchaseValidationFailed(string transactionIdentifier)
        {
            base.HandlePurchaseValidationFailed(transactionIdentifier);

            KongregateManager.Instance.FinishPurchaseReceiptFailure(transactionIdentifier, Name, contextOfOffer);
        }

        /// <summary>
        /// A validation error is reported as a failure with the fixed reason
        /// "ReceiptValidationError", unlike a validation failure, which uses the receipt-failure
        /// call.
        /// </summary>
        public override void HandlePurchaseValidationError(string transactionIdentifier)
        {
            base.HandlePurchaseValidationError(transactionIdentifier);

            KongregateManager.Instance.FinishPurchaseFailure(transactionIdentifier, Name, contextOfOffer, "ReceiptValidationError");
        }

        /// <summary>
        /// Does nothing unless Loaded is true. Otherwise a Bought transaction record is created,
        /// handed to each reward in list order, and sent only after all rewards have received it.
        /// One-time offers are then marked purchased, the "PurchaseMade" flag is set, and the
        /// player is saved.
        /// </summary>
        public override void DeliverContent()
        {
            if (Loaded) 
            {
                PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord(Name, contextOfOffer, PlayerManager.TransactionRecord.AcquireType.Bought, false);

                for (int i = 0; i < Rewards.Count; ++i)
                {
                    Rewards[i].DeliverReward(record, "Purchase");
                }

                record.Send(false);

                // Marking the ID here is what makes CanPurchase, and NewsData.Active for this
                // offer, return false afterwards.
                if (Type == MarketDataManager.Type.OneTime)
                {
                    PlayerManager.Instance.PurchaseOneTimeProduct(ID);
                }

                PlayerManager.Instance.SetFlag("PurchaseMade", true);

                PlayerManager.Instance.Save();
            }
        }

		/// <summary>
		/// One-time offers that are already bought are refused before the activation window is
		/// checked. The Level window is inclusive at both ends, while the Time window excludes End.
		/// For example, with Start 5 and End 10, a town level of 10 passes, but a current time of
		/// 10 fails.
		/// </summary>
		public bool CanPurchase()
		{
			if (Type == MarketDataManager.Type.OneTime)
			{
				if (PlayerManager.Instance.IsOneTimeProductPurchased(ID))
				{
					return false;
				}
			}

			switch (Activation)
			{
				case MarketDataManager.Activation.Always:
				{
					return true;
				}
				case MarketDataManager.Activation.Level:
				{
					if (PlayerManager.Instance.TownLevel >= Start && PlayerManager.Instance.TownLevel <= End)
					{
						return true;
					}
					return false;
				}
				case MarketDataManager.Activation.Time:
				{
					if (GameManager.Instance.CurrentTime >= Start && GameManager.Instance.CurrentTime < End)
					{
						return true;
					}
					return false;
				}
			}
			// Reached only for an Activation value outside the three named ones, which is then
			// allowed.
			return true;
		}
	}
	
	/// <summary>
	/// Read-only hero offer built from one row of the hero table. Name and description keys use the
	/// "MarketNames/" and "MarketDescriptions/" prefixes, which ResourceProduct shares for names.
	/// </summary>
	public class HeroProduct
	{
		private string localizationKey;
		private string calloutLocalization;

		public HeroProduct(int id, string name, int price, ResourceDataManager.ResourceData resourceData, ItemDataManager.ItemData itemData, bool swapGold, string icon, string background, string calloutLocalization, CharacterDataManager.Rarity rarity, float common, float uncommon, float rare, float epic, float mythical, string localizationKey)
		{
			ID = id;
			Name = name;
			Price = price;
            ResourceData = resourceData;
            ItemData = itemData;
            SwapGold = swapGold;
			Icon = icon;
			Background = background;
			this.calloutLocalization = calloutLocalization;
			Rarity = rarity;
			Common = common;
			Uncommon = uncommon;
			Rare = rare;
			Epic = epic;
			Mythical = mythical;
			this.localizationKey = localizationKey;
		}
		
		public int ID { get; private set; }
		
		public string Name { get; private set; }

		public int Price { get; private set; }

		public ResourceDataManager.ResourceData ResourceData { get; private set; }

        public ItemDataManager.ItemData ItemData { get; private set; }

        public bool SwapGold { get; private set; }

		public string Icon { get; private set; }
		
		public string Background { get; private set; }

		public CharacterDataManager.Rarity Rarity { get; private set; }

		public float Common { get; private set; }

		public float Uncommon { get; private set; }

		public float Rare { get; private set; }
		
		public float Epic { get; private set; }

		public float Mythical { get; private set; }

		public string LocalizedName
		{
            get
            {
                return ScriptLocalization.Get("MarketNames/" + localizationKey);
            }
        }

        public string LocalizedDescription
        {
            get
            {
                return ScriptLocalization.Get("MarketDescriptions/" + localizationKey);
            }
        }

		/// <summary>
		/// Returns null when no callout key was given, so callers can tell "no callout" apart from
		/// a localized string.
		/// </summary>
		public string LocalizedCallout
		{
			get
			{
				if (string.IsNullOrEmpty(calloutLocalization))
				{
					return null;
				}
				return ScriptLocalization.Get("MarketCallouts/" + calloutLocalization);
			}
		}
	}

	/// <summary>
	/// Read-only resource offer built from one row of the resource table. Amount is already
	/// truncated to an int by the parser.
	/// </summary>
	public class ResourceProduct
	{
		private string localizationKey;

		public ResourceProduct(int id, string name, int amount, ResourceDataManager.ResourceData resourceData, string icon, string localizationKey)
		{
			ID = id;
			Name = name;
			Amount = amount;
			ResourceData = resourceData;
			Icon = icon;
			this.localizationKey = localizationKey;
		}
		
		public int ID { get; private set; }
		
		public string Name { get; private set; }
		
		public int Amount { get; private set; }
		
		public ResourceDataManager.ResourceData ResourceData { get; private set; }

		public string Icon { get; private set; }

		public string LocalizedName
		{
			get
			{
				return ScriptLocalization.Get("MarketNames/" + localizationKey);
			}
		}
	}
}
