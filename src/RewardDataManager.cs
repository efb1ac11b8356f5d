/*
 * Loads reward definitions from a CSV table into a list of RewardData objects, either from the
 * bundled text asset or from server-supplied text, and offers lookup, cloning and
 * randomised-reward helpers. ParseLocal feeds the asset text through ParseServer, so both paths
 * share ParseRewards, which rebuilds the list from scratch. The list stays null until one of the
 * parse methods has run, so FindReward must not be called before that. Each RewardData keeps only
 * a type and a SubType key, and resolves that key on every use through the matching data-manager
 * singleton to get names, descriptions, icons, capacity checks and delivery to the player.
 */
using System;
using System.Collections.Generic;

using I2.Loc;

using UnityEngine;

public class RewardDataManager : DataManager<RewardDataManager> {
    /// <summary>
    /// CSV source used by ParseLocal; its first row is treated as a header and skipped.
    /// </summary>
    public TextAsset Rewards;

    /// <summary>
    /// Replaced by a new list on every parse; rows are appended one by one, so an exception part
    /// way through leaves only the rows read before it.
    /// </summary>
    private List<RewardData> parsedRewards;

    #region Properties
    public List<RewardData> ParsedRewards {
        get { return parsedRewards; }
    }
    #endregion

    /// <summary>
    /// Wraps the asset text in a one-element list so the local path reuses the server path's error
    /// handling; the success flag is discarded here.
    /// </summary>
    public override void ParseLocal() {
        ParseServer(new List<string>() { Rewards.text });
    }

    /// <summary>
    /// Only the first element is read. Any exception, such as an empty list, a non-numeric ID or an
    /// unknown enum name, is logged and turned into a false return rather than thrown.
    /// </summary>
    public override bool ParseServer(List<string> serverData) {
        try {
            ParseRewards(serverData[0]);
            return true;
        }
        catch (Exception e) {
            DisableLogging.Logger.LogError(e.Message + e.StackTrace);
        }

        return false;
    }

    #region Parsing
    private void ParseRewards(string data) {
        parsedRewards = new List<RewardData>();

        List<List<string>> table = CSVParser.Parse(data);
        // Starts at 1 because row 0 holds column headings.
        for (int i = 1; i < table.Count; ++i) {
            // These defaults survive whenever a cell is empty or the row has fewer than ten cells;
            // for example, an empty overflow column keeps OverflowType.Inbox and an empty type
            // column leaves RewardType.None.
            int id = 0;
            string name = null;
            RewardType rewardType = RewardType.None;
            string subType = null;
            int quantity = 0;
            string icon = null;
            string localizationKey = null;
            OverflowType overflow = OverflowType.Inbox;
            string activeWhen = null;
            string testGroup = null;

            List<string> row = table[i];
            for (int j = 0; j < row.Count; ++j) {
                // Empty cells are skipped so the defaults above are kept instead of parsing an
                // empty string.
                if (row[j].Length == 0) {
                    continue;
                }

                // Columns map by position: id, name, type, subtype, quantity, icon, localization
                // key, overflow, activeWhen, test group. Any cells past the tenth are ignored.
                switch (j) {
                    case 0:
                        id = int.Parse(row[j]);
                        break;
                    case 1:
                        name = row[j];
                        break;
                    case 2:
                        // Enum.Parse throws on a name it does not know, which aborts the whole
                        // table through ParseServer's catch.
                        rewardType = (RewardType)Enum.Parse(typeof(RewardType), row[j]);
                        break;
                    case 3:
                        subType = row[j];
                        break;
                    case 4:
                        // Relies on the type column (2) being read earlier in the same row than
                        // the quantity column (4). Percentage rewards keep the whole-number
                        // percent, with any fraction dropped by the int cast, and RawQuantity
                        // later turns it into an amount.
                        if (rewardType == RewardType.ResourcePercentage) {
                            quantity = (int)BanditsUtils.ParsePercent(row[j]);
                        }
                        else {
                            quantity = int.Parse(row[j]);
                        }
                        break;
                    case 5:
                        icon = row[j];
                        break;
                    case 6:
                        localizationKey = row[j];
                        break;
                    case 7:
                        overflow = (OverflowType)Enum.Parse(typeof(OverflowType), row[j]);
                        break;
                    case 8:
                        activeWhen = row[j];
                        break;
                    case 9:
                        testGroup = row[j];
                        break;
                }
            }

            // activeWhen and testGroup only decide whether the row is kept and are not stored on
            // the reward, so rows that fail the check cannot be found by either FindReward
            // overload.
            if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(activeWhen, "Rewards", testGroup)) {
                parsedRewards.Add(new RewardData(id, name, rewardType, subType, quantity, icon, localizationKey, overflow));
            }
        }
    }
    #endregion

    /// <summary>
    /// The override string means different things by case. For a reward whose SubType is "Random"
    /// it replaces the SubType. Otherwise it is read as a new quantity, so "5" yields a copy with
    /// Quantity 5, while "abc" logs a warning and yields an unchanged copy. With no override and
    /// forceClone false, the shared parsed instance itself is returned, so changes to it affect
    /// later lookups.
    /// </summary>
    public RewardData CreateRewardClone(RewardData rewardData, string overrideSubtype = null, bool forceClone = true) {
        if (string.IsNullOrEmpty(overrideSubtype)) {
            if (forceClone) {
                return new RewardData(rewardData);
            }
            return rewardData;
        }

        if (rewardData.IsRandomSubType()) {
            return new RewardData(rewardData, overrideSubtype);
        }

        RewardData clone = new RewardData(rewardData);
        int quantity = rewardData.Quantity;
        if (int.TryParse(overrideSubtype, out quantity)) {
            clone.SetQuantity(quantity);
        }
        else {
            DisableLogging.Logger.LogWarning("RewardDataManager::CreateRewardClone(RewardDataManager.RewardData, string, bool): Attempted to override quantity but an invalid string was given.");
        }

        return clone;
    }

    /// <summary>
    /// Only Hero and Equipment rewards get a concrete pick: a random playable class of the given
    /// rarity at that rarity's starting rank, or random equipment of that rarity. The copy carries
    /// the picked entry's Name as its SubType. Every other type returns null.
    /// </summary>
    public RewardData CreateDeterministicReward(RewardData rewardData, CharacterDataManager.Rarity rarity) {
        string prefix = GeneralUtils.RandomString(8);

        if (rewardData.RewardType == RewardType.Hero) {
            string @class = BanditsSingleton<CharacterDataManager>.Instance.RandomPlayableClass(rarity);
            CharacterDataManager.Tier rank = CharacterDataManager.StartRank(rarity);
            CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(@class, rank);
            return new RewardData(rewardData, heroData);
        }

        if (rewardData.RewardType == RewardType.Equipment) {
            EquipmentDataManager.EquipmentItemData equipment = BanditsSingleton<EquipmentDataManager>.Instance.RandomEquipment(rarity, 0, int.MaxValue, false);
            return new RewardData(rewardData, equipment);
        }

        return null;
    }

    /// <summary>
    /// List.Find returns the first match, so with duplicate IDs the earliest row wins; no match
    /// gives null.
    /// </summary>
    public RewardData FindReward(int rewardID) {
        return ParsedRewards.Find((x) => {
            return x.ID.Equals(rewardID);
        });
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison; the first matching row wins and no match gives null.
    /// </summary>
    public RewardData FindReward(string rewardName) {
        return ParsedRewards.Find((x) => {
            return x.Name.Equals(rewardName);
        });
    }

    #region Data Types
    [Serializable]
    public class RewardData : System.Runtime.Serialization.ISerializable {
        public int ID;
        public string Name = string.Empty;
        public RewardType RewardType;
        public string SubType = string.Empty;
        public int Quantity;
        public OverflowType Overflow;

        /// <summary>
        /// icon and localizationKey are private, so they are carried over only through the copy
        /// constructors and serialization.
        /// </summary>
        private string localizationKey;
        private string icon;

        public RewardData() : base() {
        }

        public RewardData(int id, string name, RewardType rewardType, string subType, int quantity, string icon, string localizationKey, OverflowType overflow) {
            ID = id;
            Name = name;
            RewardType = rewardType;
            SubType = subType;
            Quantity = quantity;
            this.icon = icon;
            this.localizationKey = localizationKey;
            Overflow = overflow;
        }

        /// <summary>
        /// SubType takes the hero's Name so that the HeroData property can find the same hero again
        /// by that key.
        /// </summary>
        public RewardData(int id, string name, CharacterDataManager.HeroData heroData, int quantity, string icon, string localizationKey, OverflowType overflow) {
            ID = id;
            Name = name;
            RewardType = RewardType.Hero;
            SubType = heroData.Name;
            Quantity = quantity;
            this.icon = icon;
            this.localizationKey = localizationKey;
            Overflow = overflow;
        }

        /// <summary>
        /// Mirrors the hero constructor, storing the equipment entry's Name as the SubType that
        /// EquipmentData later looks up.
        /// </summary>
        public RewardData(int id, string name, EquipmentDataManager.EquipmentItemData equipmentData, int quantity, string icon, string localizationKey, OverflowType overflow) {
            ID = id;
            Name = name;
            RewardType = RewardType.Equipment;
            SubType = equipmentData.Name;
            Quantity = quantity;
            this.icon = icon;
            this.localizationKey = localizationKey;
            Overflow = overflow;
        }

        /// <summary>
        /// A plain copy keeps the source's SubType. Every copy constructor ends in one of the
        /// field-setting constructors above, so a new field has to be added there and to each
        /// chain.
        /// </summary>
        public RewardData(RewardData rewardData) : this(rewardData, rewardData.SubType) { }
        public RewardData(RewardData rewardData, string subType) : this(rewardData.ID, rewardData.Name, rewardData.RewardType, subType, rewardData.Quantity, rewardData.icon, rewardData.localizationKey, rewardData.Overflow) { }
        public RewardData(RewardData rewardData, CharacterDataManager.HeroData heroData) : this(rewardData.ID, rewardData.Name, heroData, rewardData.Quantity, rewardData.icon, rewardData.localizationKey, rewardData.Overflow) { }
        public RewardData(RewardData rewardData, EquipmentDataManager.EquipmentItemData equipmentData) : this(rewardData.ID, rewardData.Name, equipmentData, rewardData.Quantity, rewardData.icon, rewardData.localizationKey, rewardData.Overflow) { }

        /// <summary>
        /// Restores the same eight keys written by GetObjectData; the enum fields are read as
        /// strings and parsed back by name.
        /// </summary>
        protected RewardData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            ID = info.GetInt32("ID");
            Name = info.GetString("Name");
            RewardType = (RewardType)Enum.Parse(typeof(RewardType), info.GetString("RewardType"));
            SubType = info.GetString("SubType");
            Quantity = info.GetInt32("Quantity");
            icon = info.GetString("Icon");
            localizationKey = info.GetString("LocalizationKey");
            Overflow = (OverflowType)Enum.Parse(typeof(OverflowType), info.GetString("Overflow"));
        }

        #region Properties
        /// <summary>
        /// None of these lookups is cached: each read searches the owning manager by SubType. Only
        /// the property that matches RewardType is meaningful for a given reward.
        /// </summary>
        public CharacterDataManager.HeroData HeroData {
            get { return BanditsSingleton<CharacterDataManager>.Instance.FindHero(SubType); }
        }

        public EquipmentDataManager.EquipmentItemData EquipmentData {
            get { return BanditsSingleton<EquipmentDataManager>.Instance.FindItem(SubType); }
        }

        public ItemDataManager.ItemData ItemData {
            get { return BanditsSingleton<ItemDataManager>.Instance.FindItem(SubType); }
        }

        public ResourceDataManager.ResourceData ResourceData {
            get { return BanditsSingleton<ResourceDataManager>.Instance.FindResource(SubType); }
        }

        public MountDataManager.MountData MountData {
            get { return BanditsSingleton<MountDataManager>.Instance.FindMount(SubType); }
        }

        public BonusDataManager.BonusData BonusData {
            get { return BanditsSingleton<BonusDataManager>.Instance.FindBonus(SubType); }
        }
        #endregion

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            info.AddValue("ID", ID);
            info.AddValue("Name", Name);
            info.AddValue("RewardType", RewardType);
            info.AddValue("SubType", SubType);
            info.AddValue("Quantity", Quantity);
            info.AddValue("Icon", icon);
            info.AddValue("LocalizationKey", localizationKey);
            info.AddValue("Overflow", Overflow);
        }

        #region Localization & Sprites
        /// <summary>
        /// The RewardNames entry is looked up first but is returned only for types without their
        /// own data-backed name, for example Item, Resource and ResourcePercentage. Hero,
        /// Equipment, Mount and Bonus use the linked entry's localized name instead.
        /// </summary>
        public string LocalizedName {
            get {
                string localizedName = ScriptLocalization.Get("RewardNames/" + localizationKey);
                switch (RewardType) {
                    case RewardType.Hero:
                        return HeroData.ClassData.Character.LocalizedName;

                    case RewardType.Equipment:
                        return EquipmentData.LocalizedName;

                    case RewardType.Mount:
                        return MountData.LocalizedName;

                    case RewardType.Bonus:
                        return BonusData.LocalizedName;
                }

                return localizedName;
            }
        }

        /// <summary>
        /// Unlike LocalizedName, this always names the underlying entry, including items and
        /// resources, and it is empty for None.
        /// </summary>
        public string LocalizedTypeName {
            get {
                switch (RewardType) {
                    case RewardType.Hero:
                        return HeroData.ClassData.Character.LocalizedName;

                    case RewardType.Equipment:
                        return EquipmentData.LocalizedName;

                    case RewardType.Item:
                        return ItemData.LocalizedName;

                    case RewardType.Resource:
                    case RewardType.ResourcePercentage:
                        return ResourceData.LocalizedName;

                    case RewardType.Mount:
                        return MountData.LocalizedName;

                    case RewardType.Bonus:
                        return BonusData.LocalizedName;

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Items and resources switch between the linked entry's own text and a RewardDescriptions
        /// template with its quantity parameter filled in. Items use the template when RawQuantity
        /// is above 1. Plain resources always use it. Percentage resources use it only when the
        /// stored percent is above 1, and they fill in that percent rather than the converted
        /// amount.
        /// </summary>
        public string LocalizedDescription {
            get {
                switch (RewardType) {
                    case RewardType.Hero:
                        return HeroData.ClassData.LocalizedDescription;

                    case RewardType.Equipment:
                        return EquipmentData.LocalizedDescription;

                    case RewardType.Item:
                        if (RawQuantity <= 1) {
                            return ItemData.LocalizedDescription;
                        }
                        string itemDescription = ScriptLocalization.Get("RewardDescriptions/" + localizationKey);
                        return BanditsUtils.ParseStringParam(itemDescription, "quantity", RawQuantity.ToString());

                    case RewardType.Resource:
                    case RewardType.ResourcePercentage:
                        if (RewardType == RewardType.ResourcePercentage && Quantity <= 1) {
                            return ResourceData.LocalizedDescription;
                        }
                        string resourceDescription = ScriptLocalization.Get("RewardDescriptions/" + localizationKey);
                        return BanditsUtils.ParseStringParam(resourceDescription, "quantity", Quantity.ToString());

                    case RewardType.Mount:
                        return MountData.LocalizedDescription;

                    case RewardType.Bonus:
                        return BonusData.LocalizedDescription;

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Builds the sprite name by appending the suffix for the requested icon type to the stored
        /// base name.
        /// </summary>
        private string Icon(BanditsUtils.IconType iconType) {
            return icon + BanditsUtils.SuffixForIconType(iconType);
        }

        /// <summary>
        /// Converts a percentage into an amount of the resource's capacity and rounds up. For
        /// example, capacity 95 at 10 gives 9.5, which becomes 10, and capacity 250 at 10 gives 25.
        /// Other types return Quantity unchanged.
        /// </summary>
        public int RawQuantity {
            get {
                if (RewardType == RewardType.ResourcePercentage) {
                    return Mathf.CeilToInt(ResourceData.Capacity * (Quantity / 100f));
                }
                return Quantity;
            }
        }

        /// <summary>
        /// An explicit icon name is used only for resources and items. Heroes, equipment, mounts
        /// and bonuses draw from their linked data either way, the same as SetSubTypeIcon, and an
        /// empty icon name hands everything to SetSubTypeIcon. Heroes are shrunk to 0.45 while the
        /// others are reset to unit scale.
        /// </summary>
        public void SetIcon(GameObject gameObject, BanditsUtils.IconType iconType = BanditsUtils.IconType.Normal) {
            tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
            SkeletonAnimation skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
            if (string.IsNullOrEmpty(icon)) {
                SetSubTypeIcon(gameObject, iconType);
            } else {
                switch (RewardType) {
                    case RewardType.Resource:
                    case RewardType.ResourcePercentage:
                        sprite.SetSprite(BanditsSingleton<ResourceAssetManager>.Instance.DataForName("ResourceAssets"), Icon(iconType));
                        sprite.scale = Vector3.one;
                        break;

                    case RewardType.Item:
                        sprite.SetSprite(BanditsSingleton<ItemAssetManager>.Instance.DataForName("ItemAssets"), Icon(iconType));
                        sprite.scale = Vector3.one;
                        break;

                    case RewardType.Hero:
                        HeroData.SetIcon(sprite);
                        sprite.scale = new Vector3(0.45f, 0.45f, 1.0f);
                        break;

                    case RewardType.Equipment:
                        // Equipment is drawn through a Spine skeleton, so nothing is drawn if the
                        // object lacks one.
                        if (skeletonAnimation != null) {
                            EquipmentData.SetAnimation(skeletonAnimation);
                            skeletonAnimation.transform.localScale = Vector3.one;
                        }
                        break;

                    case RewardType.Mount:
                        MountData.SetIcon(sprite);
                        sprite.scale = Vector3.one;
                        break;

                    case RewardType.Bonus:
                        BonusData.SetIcon(sprite);
                        sprite.scale = Vector3.one;
                        break;
                }
            }
        }

        /// <summary>
        /// Takes all art from the linked sub-type entry; the icon type reaches only resources and
        /// items.
        /// </summary>
        public void SetSubTypeIcon(GameObject gameObject, BanditsUtils.IconType iconType = BanditsUtils.IconType.Normal) {
            tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
            SkeletonAnimation skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
            switch (RewardType) {
                case RewardType.Resource:
                case RewardType.ResourcePercentage:
                    ResourceData.SetIcon(sprite, iconType);
                    sprite.scale = Vector3.one;
                    break;

                case RewardType.Item:
                    ItemData.SetIcon(sprite, iconType);
                    sprite.scale = Vector3.one;
                    break;

                case RewardType.Hero:
                    HeroData.SetIcon(sprite);
                    sprite.scale = new Vector3(0.45f, 0.45f, 1.0f);
                    break;

                case RewardType.Equipment:
                    if (skeletonAnimation != null) {
                        EquipmentData.SetAnimation(skeletonAnimation);
                        skeletonAnimation.transform.localScale = Vector3.one;
                    }
                    break;

                case RewardType.Mount:
                    MountData.SetIcon(sprite);
                    sprite.scale = Vector3.one;
                    break;

                case RewardType.Bonus:
                    BonusData.SetIcon(sprite);
                    sprite.scale = Vector3.one;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Exact, case-sensitive match on the literal "Random".
        /// </summary>
        public bool IsRandomSubType() {
            return SubType.Equals("Random");
        }

        /// <summary>
        /// Amounts go through RawQuantity, so percentage rewards are granted as an absolute amount.
        /// The overflow setting is passed only for resources. Mounts ignore quantity, bonuses start
        /// their timer at the current game time, and None grants nothing.
        /// </summary>
        public void DeliverReward(PlayerManager.TransactionRecord transactionRecord, string sourceOfTransaction) {
            switch (RewardType) {
                case RewardType.Hero:
                    BanditsSingleton<PlayerManager>.Instance.AddHero(HeroData.ClassData.Character.Name, HeroData.Tier, RawQuantity, transactionRecord, sourceOfTransaction);
                    break;

                case RewardType.Equipment:
                    BanditsSingleton<PlayerManager>.Instance.AddEquipment(EquipmentData.ID, RawQuantity, transactionRecord, sourceOfTransaction);
                    break;

                case RewardType.Item:
                    BanditsSingleton<PlayerManager>.Instance.AddItem(ItemData.ID, RawQuantity, transactionRecord, sourceOfTransaction);
                    break;

                case RewardType.Resource:
                case RewardType.ResourcePercentage:
                    BanditsSingleton<PlayerManager>.Instance.AddResource(ResourceData.ID, RawQuantity, transactionRecord, sourceOfTransaction, Overflow);
                    break;

                case RewardType.Mount:
                    BanditsSingleton<PlayerManager>.Instance.AddMount(MountData.ID, transactionRecord, sourceOfTransaction);
                    break;

                case RewardType.Bonus:
                    BanditsSingleton<PlayerManager>.Instance.SetBonusTime(BonusData.ID, BanditsSingleton<GameManager>.Instance.CurrentTime);
                    break;
            }
        }

        /// <summary>
        /// Only hero rewards trigger a visual effect; every other type does nothing here.
        /// </summary>
        public void PlayRewardEffect() {
            switch (RewardType) {
                case RewardType.Hero:
                    BanditsSingleton<HeroSummon>.Instance.BeginEffect(HeroData);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Heroes need the roster to be strictly below HeroCapacity, whatever the quantity. Items
        /// and resources need current holdings plus RawQuantity to fit within capacity; for
        /// example, 90 held, capacity 100 and a reward of 15 gives 105, so the result is false.
        /// Equipment, mounts and bonuses are always allowed, and None falls through to false.
        /// </summary>
        public bool CanReward() {
            switch (RewardType) {
                case RewardType.Hero:
                    return BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count < BanditsUtils.HeroCapacity;

                case RewardType.Equipment:
                    return true;

                case RewardType.Item:
                    return (BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(ItemData.ID) + RawQuantity <= ItemData.Capacity);

                case RewardType.Resource:
                    return (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(ResourceData.ID) + RawQuantity <= ResourceData.Capacity);

                case RewardType.Mount:
                    return true;

                case RewardType.Bonus:
                    return true;

                case RewardType.ResourcePercentage:
                    return (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(ResourceData.ID) + RawQuantity <= ResourceData.Capacity);
            }

            return false;
        }

        /// <summary>
        /// Writes the stored value directly, so for a percentage reward it sets the percent, not
        /// the delivered amount.
        /// </summary>
        public void SetQuantity(int newQuantity) {
            Quantity = newQuantity;
        }
    }
    #endregion

    /// <summary>
    /// None is the parse default when the type column is empty. Such rewards match no case
    /// anywhere: they have no type name or description, grant nothing and fail CanReward.
    /// </summary>
    public enum RewardType {
        Resource,
        Item,
        Hero,
        Equipment,
        Mount,
        Bonus,
        ResourcePercentage,
        None
    }
}
