/*
 * Fills and drives a popup that shows either a building's plain info or the details of its next
 * upgrade. For a Town Hall upgrade it also lays out icons for the buildings that the new rank
 * unlocks. Callers pick the mode with SetInfoData or SetUpgradeData and then call OpenPopup. Both
 * modes go through SetBuildingData, which stores the upgrade data that HandleClickSuccess later
 * reads to charge the cost. Init subscribes to the Popup's open and close events and to the spend
 * button's success event, and OnDestroy removes those same handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity keeps a Popup on this GameObject, so the GetComponent call in Init has a component to
/// return.
/// </summary>
[RequireComponent(typeof(Popup))]
public class NewBuildingPopup : BanditsSceneSingleton<NewBuildingPopup>
{
    /// <summary>
    /// Holds the Town Hall unlock grid. SetUpgradeData reads BuildingBox[0] through BuildingBox[7]
    /// directly, so the list needs eight entries for the largest layout.
    /// </summary>
    [Serializable]
    private class TownHallComponents
    {
        /// <summary>
        /// One icon slot in the unlock grid: its root object, the building animation, a label, and
        /// the badge sprite shown for brand-new buildings.
        /// </summary>
        [Serializable]
        public class Building
        {
            [SerializeField] private GameObject rootObject;
            [SerializeField] private SkeletonAnimation buildingAnimation;
            [SerializeField] private TMPro.TextMeshPro buildingType;
            [SerializeField] private tk2dSprite newSprite;

            public GameObject RootObject { get { return rootObject; } }
            public SkeletonAnimation BuildingAnimation { get { return buildingAnimation; } }
            public TMPro.TextMeshPro BuildingType { get { return buildingType; } }
            public tk2dSprite NewSprite { get { return newSprite; } }
        }

        [SerializeField] private List<Building> buildingBox;
        [SerializeField] private SlicedBox slicedBox;

        public List<Building> BuildingBox { get { return buildingBox; } }
        public SlicedBox SlicedBox { get { return slicedBox; } }

        /// <summary>
        /// Two rows of four slots, spaced 40 units apart, with rows at y -23 and y -65. Each layout
        /// pass resets the slots to these positions because the 5 and 7 layouts move slots 4 to 6.
        /// </summary>
        public static List<Vector2> DefaultPositions = new List<Vector2>
        {
            new Vector2(22f, -23f),
            new Vector2(62f, -23f),
            new Vector2(102f, -23f),
            new Vector2(142f, -23f),
            new Vector2(22f, -65f),
            new Vector2(62f, -65f),
            new Vector2(102f, -65f),
            new Vector2(142f, -65f)
        };
    }

    // Private Serialized variables /////////////////////////////////////////////////////
    [SerializeField] private TMPro.TextMeshPro popupHeader;
    [SerializeField] private SkeletonAnimation buildingAnimation;
    [SerializeField] private TMPro.TextMeshPro buildingName;
    [SerializeField] private TMPro.TextMeshPro buildingRequirement;
    [SerializeField] private TMPro.TextMeshPro buildingDescription;
    /// <summary>
    /// Shows the upgrade duration. It is only visible in upgrade mode.
    /// </summary>
    [SerializeField] private IconAlignment upgradeTime;
    /// <summary>
    /// Takes the upgrade cost. Its OnClickSuccess event triggers HandleClickSuccess.
    /// </summary>
    [SerializeField] private ResourcesSpendButton upgradeButton;
    [SerializeField] private TownHallComponents townHallUpgradeComponents;

    // Private variables ////////////////////////////////////////////////////////////////
    private Popup internalPopup;
    /// <summary>
    /// Holds the data from the most recent SetBuildingData call. The click handler charges its
    /// Resource and Cost.
    /// </summary>
    private BuildingDataManager.UpgradeData upgradeData;

    // Private singleton methods ////////////////////////////////////////////////////////
    protected override void Init()
    {
        base.Init();

        // Caches the popup so the open, close and height calls below all use the same instance.
        internalPopup = GetComponent<Popup>();
        internalPopup.OnPopupOpen += HandleOpen;
        internalPopup.OnPopupClose += HandleClose;

        // The purchase logic only runs after the button reports a successful click.
        upgradeButton.OnClickSuccess += HandleClickSuccess;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Unsubscribes the same handlers Init added, so a destroyed popup leaves no callbacks
        // behind.
        internalPopup.OnPopupOpen -= HandleOpen;
        internalPopup.OnPopupClose -= HandleClose;

        upgradeButton.OnClickSuccess -= HandleClickSuccess;
    }

    // Private/Protected methods ////////////////////////////////////////////////////////
    private void SetBuildingData(BuildingDataManager.UpgradeData upgradeData)
    {
        // Stores the data here because the button handler needs it later.
        this.upgradeData = upgradeData;

        // Building Animation
        buildingAnimation.skeletonDataAsset = BanditsSingleton<BuildingAssetManager>.Instance.AnimationForName(upgradeData.Building.Type);
        // The skin name comes from the rank, so rank 3 gives "rank3".
        buildingAnimation.initialSkinName = "rank" + upgradeData.Rank;
        // Reset comes after the asset and skin are changed so that they are applied before an
        // animation is chosen.
        buildingAnimation.Reset();
        buildingAnimation.AnimationName = "icon";
        // Scales the main icon to fit an 85 by 85 box.
        BanditsUtils.FitIntoBoundingBox(ref buildingAnimation, new Vector2(85f, 85f));

        // Building Name
        string overviewName = upgradeData.Building.LocalizedName;
        // The header and the name line both use the building's localized name.
        popupHeader.text = overviewName;

        // Building Name
        buildingName.SetText(upgradeData.Building.LocalizedName + " <size=9><#FFC304>" + I2.Loc.ScriptLocalization.Get("Other/Rank") + " {0}</color></size>", upgradeData.Rank);
    }

    // Public methods ///////////////////////////////////////////////////////////////////
    public void SetInfoData(BuildingDataManager.UpgradeData upgradeData)
    {
        // Hide these elements
        upgradeTime.gameObject.SetActive(false);
        // Info mode has no cost, duration or requirement, so those elements stay hidden.
        upgradeButton.gameObject.SetActive(false);
        buildingRequirement.gameObject.SetActive(false);

        // SetBuildingData runs after the hiding steps, and the description then replaces any
        // upgrade text left from an earlier call.
        SetBuildingData(upgradeData);

        // Building Description
        buildingDescription.text = upgradeData.Building.LocalizedDescription;

        // If this is a TownHall building, show the upgrades that will be available
        townHallUpgradeComponents.SlicedBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Upgrade mode shows the upgrade details and sets whether the button can be used. For a Town
    /// Hall it also builds the unlock grid and resizes the popup.
    /// </summary>
    public void SetUpgradeData(BuildingDataManager.UpgradeData upgradeData)
    {
        // Show these elements
        upgradeTime.gameObject.SetActive(true);
        upgradeButton.gameObject.SetActive(true);
        buildingRequirement.gameObject.SetActive(true);

        SetBuildingData(upgradeData);

        // Building Animation
        buildingAnimation.AnimationName = "iconUpgrade";
        // Fits the icon again after switching to the "iconUpgrade" animation.
        BanditsUtils.FitIntoBoundingBox(ref buildingAnimation, new Vector2(85f, 85f));

        // Building Description
        string desc = upgradeData.LocalizedDescription;
        // Placeholders are filled in this order: name, rank, the building's own params, then the
        // upgrade's params.
        desc = BanditsUtils.ParseStringParam(desc, "name", upgradeData.Building.LocalizedName);
        desc = BanditsUtils.ParseStringParam(desc, "rank", upgradeData.Rank.ToString());
        foreach (KeyValuePair<string, string> pair in upgradeData.Building.Params)
        {
            desc = BanditsUtils.ParseStringParam(desc, pair.Key, pair.Value);
        }

        foreach (KeyValuePair<string, string> pair in upgradeData.Params)
        {
            desc = BanditsUtils.ParseStringParam(desc, pair.Key, pair.Value);
        }

        buildingDescription.text = desc;

        // Upgrade Duration
        upgradeTime.SetData("iconTime", BanditsUtils.ConvertToBanditsTime(upgradeData.Time));

        // Upgrade Cost
        upgradeButton.SetData(upgradeData.Resource, upgradeData.Cost);

        // Upgrade Requirement
        bool valid = false;
        // The box starts hidden, and only the Town Hall branch turns it back on.
        townHallUpgradeComponents.SlicedBox.gameObject.SetActive(false);
        // A Town Hall is gated by the player's town level. Any other building is gated by the Town
        // Hall's rank (see the else branch).
        if (upgradeData.Building.Type.Equals("TownHall"))
        {
            townHallUpgradeComponents.SlicedBox.gameObject.SetActive(true);
            // The requirement is met when the town level is at least RequiresLevel.
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownLevel >= upgradeData.RequiresLevel)
            {
                valid = true;
            }
            buildingRequirement.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.RequiresTownLevel, "level", upgradeData.RequiresLevel.ToString());

            // Set unlocked cards
            List<BuildingDataManager.UpgradeData> upgradeDatas = new List<BuildingDataManager.UpgradeData>();

            // Find upgrades
            for (int i = 0; i < BanditsSingleton<BuildingDataManager>.Instance.GameBuildings.Count; i++)
            {
                // Collects one upgrade from each available building that is not a Town Hall.
                BuildingDataManager.BuildingData tmpBuildingData = BanditsSingleton<BuildingDataManager>.Instance.GameBuildings[i];
                // Skip town hall buildings
                if (tmpBuildingData.Type.Equals("TownHall")) { continue; }

                // Skip buildings that aren't purchasable
                if (!tmpBuildingData.Available) { continue; }

                for (int ii = 0; ii < tmpBuildingData.Upgrades.Count; ii++)
                {
                    BuildingDataManager.UpgradeData tmpUpgradeData = tmpBuildingData.Upgrades[ii];
                    // Picks the first upgrade that needs exactly the rank this Town Hall upgrade
                    // reaches. For example, upgrading to rank 3 picks each building's upgrade
                    // whose RequiresLevel is 3.
                    if (tmpUpgradeData.RequiresLevel == upgradeData.Rank)
                    {
                        upgradeDatas.Add(tmpUpgradeData);
                        // The break makes each building add at most one entry.
                        break;
                    }
                }
            }

            // These cases only log a warning. With 0 or more than 8 entries the switch below
            // matches no case, so no icons appear, but the box and popup are still sized.
            if (upgradeDatas.Count < 1)
            {
                DisableLogging.Logger.LogWarning("BuildingPopup::SetUpgradeData(BuildingDataManager.UpgradeData): No upgrades for this Town Hall rank.");
            }
            else if (upgradeDatas.Count > 8)
            {
                DisableLogging.Logger.LogWarning("BuildingPopup::SetUpgradeData(BuildingDataManager.UpgradeData): 9+ upgrades for this Town Hall rank.");
            }

            // Clear buildings
            for (int i = 0; i < townHallUpgradeComponents.BuildingBox.Count; i++)
            {
                // Only indices that have a default position are reset.
                if (i < TownHallComponents.DefaultPositions.Count)
                {
                    townHallUpgradeComponents.BuildingBox[i].RootObject.transform.localPosition = TownHallComponents.DefaultPositions[i];
                }
                // Every slot is hidden first, and the display loop turns back on only the slots
                // that are used.
                townHallUpgradeComponents.BuildingBox[i].RootObject.SetActive(false);
            }

            // Active the slice box
            townHallUpgradeComponents.SlicedBox.gameObject.SetActive(true);

            // Set default yValues
            float defaultPopupHeight = 240f;
            // These are the sizes for two rows: popup height 240, box at y -132, box height 90.
            float defaultSliceBoxMargin = -132f;

            int defaultSliceBoxHeight = 90;

            // For only 4 buildings, shift all the values up by default;
            if (upgradeDatas.Count <= 4)
            {
                // With one row, the popup and the box each lose 40 in height and the box moves up
                // by 20.
                defaultPopupHeight = 200f;
                defaultSliceBoxMargin = -112f;
                defaultSliceBoxHeight = 50;
            }

            // The width is 45 plus 40 for each extra column: 1 gives 45, 2 gives 85, 3 gives 125,
            // 4 gives 165.
            int defaultSliceBoxWidth = 165;

            List<TownHallComponents.Building> tmpBuildings = new List<TownHallComponents.Building>();
            // Maps the count to slots. Counts 5 and 6 use three slots in the top row (0 to 2) and
            // start the second row at slot 4, skipping slot 3.
            switch (upgradeDatas.Count)
            {
                case 1:
                    defaultSliceBoxWidth = 45;

                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    break;
                case 2:
                    defaultSliceBoxWidth = 85;

                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[1]);
                    break;
                case 3:
                    defaultSliceBoxWidth = 125;

                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[1]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[2]);
                    break;
                case 4:
                    defaultSliceBoxWidth = 165;

                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[1]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[2]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[3]);
                    break;
                case 5:
                    defaultSliceBoxWidth = 125;

                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[1]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[2]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[4]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[5]);

                    // Two icons at x 42 and 82 are centred at 62, under the top three at 22, 62
                    // and 102.
                    townHallUpgradeComponents.BuildingBox[4].RootObject.transform.localPosition = new Vector3(42, -65);
                    townHallUpgradeComponents.BuildingBox[5].RootObject.transform.localPosition = new Vector3(82, -65);
                    break;
                case 6:
                    defaultSliceBoxWidth = 125;

                    // For six icons, slots 4 to 6 stay at 22, 62 and 102, directly under the top
                    // three.
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[1]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[2]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[4]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[5]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[6]);
                    break;
                case 7:
                    defaultSliceBoxWidth = 165;

                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[1]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[2]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[3]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[4]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[5]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[6]);

                    // Three icons at x 42, 82 and 122 are centred at 82, the same centre as the
                    // top four, which run from 22 to 142.
                    townHallUpgradeComponents.BuildingBox[4].RootObject.transform.localPosition = new Vector3(42, -65);
                    townHallUpgradeComponents.BuildingBox[5].RootObject.transform.localPosition = new Vector3(82, -65);
                    townHallUpgradeComponents.BuildingBox[6].RootObject.transform.localPosition = new Vector3(122, -65);
                    break;
                case 8:
                    defaultSliceBoxWidth = 165;

                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[0]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[1]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[2]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[3]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[4]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[5]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[6]);
                    tmpBuildings.Add(townHallUpgradeComponents.BuildingBox[7]);
                    break;
            }

            // Setup popup
            internalPopup.Height = (int)defaultPopupHeight;
            // The box dimensions are applied once the row count is known.
            townHallUpgradeComponents.SlicedBox.Width = defaultSliceBoxWidth;
            townHallUpgradeComponents.SlicedBox.Height = defaultSliceBoxHeight;
            // Moves the box vertically to the margin chosen for one or two rows.
            townHallUpgradeComponents.SlicedBox.transform.SetLocalY(defaultSliceBoxMargin);

            // Display new buildings
            for (int i = 0; i < tmpBuildings.Count; i++)
            {
                // tmpBuildings[i] is paired with upgradeDatas[i], so icons follow the building
                // list order.
                tmpBuildings[i].RootObject.SetActive(true);

                SkeletonAnimation tmpBuildingAnimation = tmpBuildings[i].BuildingAnimation;
                tmpBuildingAnimation.skeletonDataAsset = BanditsSingleton<BuildingAssetManager>.Instance.AnimationForName(upgradeDatas[i].Building.Type);
                tmpBuildingAnimation.initialSkinName = "rank" + upgradeDatas[i].Rank;
                tmpBuildingAnimation.Reset();
                tmpBuildingAnimation.AnimationName = "icon";
                // Unlock icons fit a 35 by 35 box.
                BanditsUtils.FitIntoBoundingBox(ref tmpBuildingAnimation, new UnityEngine.Vector2(35f, 35f));

                // A rank 1 entry is a new building and shows the "New!" badge. Higher ranks are
                // labelled "Upgrade!".
                if (upgradeDatas[i].Rank > 1)
                {
                    tmpBuildings[i].BuildingType.text = "Upgrade!";
                    tmpBuildings[i].NewSprite.gameObject.SetActive(false);
                }
                else
                {
                    tmpBuildings[i].BuildingType.text = "New!";
                    tmpBuildings[i].NewSprite.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // The requirement is met when the Town Hall's rank is at least RequiresLevel.
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownHall.BuildingRank >= upgradeData.RequiresLevel)
            {
                valid = true;
            }
            buildingRequirement.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Town.RequiresTownHall, "rank", upgradeData.RequiresLevel.ToString());
        }

        if (valid)
        {
            // The requirement text shows white when it is met and red when it is not.
            buildingRequirement.color = new Color(255f, 255f, 255f, 255f);
        }
        else
        {
            buildingRequirement.color = new Color(255f, 0f, 0f, 255f);
        }
        // The purchase button works only when the requirement is met.
        upgradeButton.Enabled = valid;
    }

    public void OpenPopup()
    {
        // Open the popup only after one of the Set methods has run, so that the handler has data
        // to charge.
        internalPopup.OpenPopup();
    }

    // Event Handlers ///////////////////////////////////////////////////////////////////
    private void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        // Only one building can repair or upgrade at a time. A busy building sends the player to
        // its finish popup instead of starting this purchase.
        Building repairingBuilding = BanditsSingleton<BuildingManager>.Instance.FindRepairingOrUpgradingBuilding();
        if (repairingBuilding == null)
        {
            // Set up the transaction record
            transactionRecord.SetData("Purchase Building Upgrade", "Upgrade Popup", PlayerManager.TransactionRecord.AcquireType.Earned);

            // Spend upgrade cost
            BanditsSingleton<PlayerManager>.Instance.AddResource(upgradeData.Resource.ID, -upgradeData.Cost, transactionRecord, "Purchase Building Upgrade", OverflowType.Inbox);
            // The deduction uses the negated cost and is saved right away, before the transaction
            // is sent and the upgrade starts.
            BanditsSingleton<PlayerManager>.Instance.Save();

            // Send transaction
            transactionRecord.Send(true);

            // Start upgrade
            BanditsSingleton<BuildingMover>.Instance.CurrentSelection.StartUpgrade();

            // Unselect building
            BanditsSingleton<BuildingMover>.Instance.UnselectBuilding();

            // Play audio
            S13Audio.AudioManager.Instance.PlayAudio("sfx_repair_building_start");

            // Close popup
            internalPopup.ClosePopup();
        }
        else
        {
            // Nothing is spent in this case, and this popup stays open behind the finish popup.
            BanditsSingleton<FinishPopup>.Instance.SetData(repairingBuilding, true);
            BanditsSingleton<FinishPopup>.Instance.OpenWoodPopup();
        }
    }

    /// <summary>
    /// While the popup is open, the currency panel shows copper and gold.
    /// </summary>
    private void HandleOpen()
    {
        // Show copper and gold in currency panel
        BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.CopperID, BanditsSingleton<ResourceDataManager>.Instance.GoldID);
    }

    private void HandleClose()
    {
        // Closing the popup hides the panel that HandleOpen showed.
        BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
    }
}
