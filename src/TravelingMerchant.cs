/*
 * Runs a timed shop screen. Opening it slides in an item list and a character and builds one row
 * per slot. The rows are filled from the stock saved in the player profile, or from a newly rolled
 * stock once the saved sale time has passed. Clicking a row opens a purchase panel, and a
 * successful spend on its resource button delivers the reward, records the purchase and saves.
 * While the screen is open, LateUpdate raises the timer event that UpdateTimer listens on; when
 * the countdown runs out, UpdateTimer closes and reopens the screen so a new stock is rolled.
 * OpenMenu and CloseMenu must be paired, because they add and remove the purchase handler, the
 * timer handler and the back-button callback.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;


public class TravelingMerchant : BanditsSceneSingleton<TravelingMerchant> {

    // ===========================================================
    // Constants
    // ===========================================================

    private const float PurchaseHidePosition = -100f;
    /// <summary>
    /// Local x of the item panel while hidden; when shown it slides to local x 0.
    /// </summary>
    private const float InventoryHidePosition = 275f;
    /// <summary>
    /// Local y values for the character: it drops to -90 when hidden and rises to 37 when shown.
    /// </summary>
    private const float VillagerHidePosition = -90f;
    private const float VillagerShowPosition = 37f;
    /// <summary>
    /// Vertical spacing of rows: row n sits n * 61 below the template. It is also the per-row unit
    /// of the scroll length.
    /// </summary>
    private const float ItemHeight = 61f;

    /// <summary>
    /// Weights how many copies of each uncommon item go into the draw pool against the leftover
    /// premium items (see GenerateInventory).
    /// </summary>
    private const int CommonOverRareFactor = 10;

    /// <summary>
    /// Base slot count. It is also the group size that earns one premium pick: 3 slots give 1 pick
    /// and 6 give 2.
    /// </summary>
    private const int BasicItemSlots = 3;

    // ===========================================================
    // Delegates and Events
    // ===========================================================

    public delegate void StoreTimerDelegate();
    /// <summary>
    /// Raised once per frame from LateUpdate; OpenMenu subscribes UpdateTimer and CloseMenu
    /// unsubscribes it.
    /// </summary>
    public event StoreTimerDelegate OnStoreTimer;

    // ===========================================================
    // Fields
    // ===========================================================

    public tk2dSprite backdrop;

    public GameObject InventoryPanel;
    public GameObject InventoryTemplate;
    public tk2dUIScrollableArea ScrollArea;
    public TextMeshPro SalesCountDown;

    public GameObject PurchasePanel;
    public ScreenRelativePosition PurchasePanelShow;
    public IconBox PurchaseIcon;
    public TextMeshPro PurchaseName;
    public TextMeshPro PurchaseDesc;
    public ResourcesSpendButton ResourceButton;
    public tk2dSprite FactionIcon;
    public TextMeshPro EquipmentName;

    public Material SubheaderPurple;
    public Material SubheaderBlue;
    public Material SubheaderYellow;

    public tk2dSpriteCollectionData DefaultCollection;
    public tk2dSpriteCollectionData TownCollection;

    public GameObject Villager;

    /// <summary>
    /// Row whose purchase panel is showing and highlighted; null when no panel is open.
    /// </summary>
    private InventoryItem CurrentItem;
    /// <summary>
    /// Rows cloned from the template so far; the list only grows, and extra rows are hidden rather
    /// than removed.
    /// </summary>
    private List<InventoryItem> InventoryItems;

    /// <summary>
    /// Set by CloseMenu and read when the purchase panel finishes sliding out, to decide whether to
    /// deactivate the whole screen.
    /// </summary>
    private bool IsClosingMenu;

    // ===========================================================
    // Properties
    // ===========================================================

    private int CurrentSlots {
        get {
            // The modifier value is truncated to int, so a modifier of 2.0 gives 5 slots.
            return BasicItemSlots + (int) BanditsSingleton<GameModifierDataManager>.Instance.ModifierValue("TravelingMerchantSlots");
        }
    }

    private int TotalSlots {
        get {
            return CurrentSlots;
        }
    }

    private DateTime CurrentTime {
        get {
            // Reads the game clock as seconds since the Unix epoch in UTC; its Ticks are compared
            // with StoreNextSaleTime, which is stored in DateTime ticks.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(BanditsSingleton<GameManager>.Instance.CurrentTime);
        }
    }

    // ===========================================================
    // Methods for/from SuperClass/Interfaces
    // ===========================================================

    protected override void Init() {

        base.Init();

        // set default position
        transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);

        // prep inventory data
        InventoryItems = new List<InventoryItem>();
        // The template is only a clone source and stays hidden.
        InventoryTemplate.SetActive(false);
        InventoryPanel.transform.SetLocalX(InventoryHidePosition);

        // hide extra content
        PurchasePanel.transform.SetLocalX(PurchaseHidePosition);
        Villager.transform.SetLocalY(VillagerHidePosition);

        // hide overall view
        gameObject.SetActive(false);
        // Everything starts off-screen and inactive until OpenMenu runs.
        backdrop.gameObject.SetActive(false);
    }

    protected override void OnDestroy() {

        base.OnDestroy();

        // Detaches the click handlers that OpenMenu added to every cloned row.
        foreach (var item in InventoryItems) {
            item.OnItemClick -= HandleItemClick;
        }

        // The back-button callback is removed only when the GameManager singleton reports it is
        // initialized.
        if (BanditsSingleton<GameManager>.Initialized) {
            BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
        }
    }

    private void LateUpdate() {
        // The event has no subscriber while the menu is closed.
        if (OnStoreTimer != null) {
            OnStoreTimer();
        }
    }

    private void UpdateTimer() {
        // Remaining time in ticks (100 ns); 90 seconds left is 900,000,000 ticks.
        var timeLeft = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant.StoreNextSaleTime - CurrentTime.Ticks;

        if (timeLeft >= 0L) {
            TimeSpan z = TimeSpan.FromTicks(timeLeft);
            // The cast drops any fraction of a second before formatting.
            var time = BanditsUtils.ConvertToBanditsTime((int) z.TotalSeconds, true, false);

            SalesCountDown.text = I2.Loc.ScriptLocalization.Other.StoreCountDown + time;
        }
        else {
            // Once the sale time has passed, CloseMenu first unhooks the handlers so OpenMenu does
            // not add them twice. OpenMenu then sees the expired time and rolls a new stock, which
            // also sets a new sale time.
            CloseMenu();
            OpenMenu();
        }
    }

    /// <summary>
    /// Opens the menu.
    /// </summary>
    public void OpenMenu() {

        // run activation scripts
        gameObject.SetActive(true);
        backdrop.gameObject.SetActive(true);
        // Cleared so that a purchase panel close still pending from an earlier CloseMenu does not
        // deactivate the reopened screen.
        IsClosingMenu = false;

        // show currency
        BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.CopperID, BanditsSingleton<ResourceDataManager>.Instance.GoldID);

        // init inventory
        HOTween.Kill(InventoryPanel.transform);
        // Any running hide tween is killed first so the two tweens do not fight over the position.
        HOTween.To(
            InventoryPanel.transform,
            0.35f,
            new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", new Vector3(0f, InventoryPanel.transform.localPosition.y, InventoryPanel.transform.localPosition.z))
        );

        // init villager
        HOTween.Kill(Villager.transform);
        HOTween.To(
            Villager.transform,
            0.35f,
            new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", new Vector3(Villager.transform.localPosition.x, VillagerShowPosition, Villager.transform.localPosition.z))
                .Ease(EaseType.EaseOutBack)
        );

        // prep inventory items
        while (InventoryItems.Count < TotalSlots) {

            // Rows are cloned only when slots exceed the rows already built. For example, with 3
            // rows and 5 slots, rows 3 and 4 are added at -183 and -244 below the template.
            var newItem = Instantiate<GameObject>(InventoryTemplate.gameObject);
            newItem.transform.parent = InventoryTemplate.transform.parent;
            // The position is fixed by the row's index at creation, so row order matches list
            // order.
            newItem.transform.localPosition = new Vector3(InventoryTemplate.transform.localPosition.x, InventoryTemplate.transform.localPosition.y - (ItemHeight * (float) InventoryItems.Count), -1f);
            newItem.transform.localScale = Vector3.one;
            newItem.SetActive(true);

            var item = newItem.GetComponent<InventoryItem>();
            item.Enabled = true;
            // This handler is removed again in OnDestroy.
            item.OnItemClick += HandleItemClick;

            InventoryItems.Add(item);
        }

        // gather inventory data
        List<TravelingMerchantDataManager.TravelingMerchantData> inventory = null;

        // determine if we have an inventory for the current time period
        if (CurrentTime.Ticks < BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant.StoreNextSaleTime) {
            // The stock for the current period is still valid, so it is rebuilt from the saved
            // IDs.
            inventory = LoadInventory();
        }
        else {
            // The period has expired; rolling a new stock also saves it and moves the sale time
            // forward.
            inventory = GenerateInventory();
        }

        // prime data
        InventoryItem firstNewItem = null;
        // Counts visible rows, including empty slots, to size the scroll area.
        int activeItems = 0;

        for (int i = 0; i < InventoryItems.Count; i++) {
            if (i < inventory.Count) {
                GeneralUtils.ToggleGameObject(InventoryItems[i].gameObject, true);
                InventoryItems[i].SetData(inventory[i]);

                // check if item is new
                if (!BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant.StorePurchasedItems.ToList().Exists(x => x == InventoryItems[i].StoreData.ID)) {
                    // Only the first row whose ID is not in the purchased list is kept, and it is
                    // opened automatically below.
                    if (firstNewItem == null) {
                        firstNewItem = InventoryItems[i];
                    }
                }

                ++activeItems;
            }
            else if (i < CurrentSlots) {
                // A slot with no stock entry is shown as an empty row.
                GeneralUtils.ToggleGameObject(InventoryItems[i].gameObject, true);
                InventoryItems[i].SetData(null);
                ++activeItems;
            }
            else {
                // Rows beyond the slot count stay built but hidden, for example after the slot
                // modifier drops.
                GeneralUtils.ToggleGameObject(InventoryItems[i].gameObject, false);
            }
        }

        // With 4 visible rows the content length is -10 + 4 * 61 = 234.
        ScrollArea.ContentLength = -10f + (activeItems * ItemHeight);

        // wire purchase panel
        ResourceButton.OnClickSuccess += HandlePurchaseSuccess;

        // wire time callback
        OnStoreTimer += UpdateTimer;

        // check if we have a new item to show
        if (firstNewItem != null) {
            // Selecting the first unpurchased item opens its purchase panel right away.
            HandleItemClick(firstNewItem);
        }
        else {
            CurrentItem = null;
        }

		// The back button closes through TownUIManager when it exists, and otherwise calls
		// CloseMenu directly.
		BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, delegate {
            if (BanditsSingleton<TownUIManager>.Initialized) {
                BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu();
            }
            else {
                CloseMenu();
            }
        });
    }

    /// <summary>
    /// Closes the menu.
    /// </summary>
    public void CloseMenu() {

        // The screen object stays active here; it is deactivated in PurchasePanelCloseComplete
        // after the purchase panel has slid out.
        backdrop.gameObject.SetActive(false);

        BanditsSingleton<CurrencyPanel>.Instance.HidePanel();

        // hide inventory
        HOTween.Kill(InventoryPanel.transform);
        HOTween.To(
            InventoryPanel.transform,
            0.35f,
            new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", new Vector3(InventoryHidePosition, InventoryPanel.transform.localPosition.y, InventoryPanel.transform.localPosition.z))
        );

        // hide villager
        HOTween.Kill(Villager.transform);
        HOTween.To(
            Villager.transform,
            0.35f,
            new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", new Vector3(Villager.transform.localPosition.x, VillagerHidePosition, Villager.transform.localPosition.z))
                .Ease(EaseType.EaseInBack)
        );

        // Must be set before ClosePurchasePanel(null) so the completion callback deactivates the
        // screen.
        IsClosingMenu = true;

        // hide purchase panel
        ClosePurchasePanel(null);

        // disable purchase panel
        ResourceButton.OnClickSuccess -= HandlePurchaseSuccess;

        // unwire time callback
        OnStoreTimer -= UpdateTimer;

        // Dropping the selection means a purchase success after closing does nothing.
        CurrentItem = null;

        // Undoes the AddBackButtonCallback registered in OpenMenu.
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }

    // ===========================================================
    // Methods
    // ===========================================================

    public void OpenPurchasePanel(InventoryItem item) {

        // Equipment shows the equipment icon with its faction sprite and name. Every other reward
        // shows a large icon scaled by PurchaseScale, plus a name and a description.
        if (item.StoreData.RewardData.RewardType == RewardDataManager.RewardType.Equipment) {
            PurchaseIcon.SetData(item.RewardData.EquipmentData, 0);
            FactionIcon.SetSprite(FactionIcon.GetSpriteIdByName(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(item.RewardData.EquipmentData.Faction)));
            PurchaseName.gameObject.SetActive(false);
            FactionIcon.gameObject.SetActive(true);
            EquipmentName.gameObject.SetActive(true);
            PurchaseDesc.gameObject.SetActive(false);
            EquipmentName.text = item.ItemName;
        }
        else {
            PurchaseIcon.SetData(item.RewardData, false, 0, BanditsUtils.IconType.Large);
            PurchaseIcon.transform.localScale = new Vector3(item.StoreData.PurchaseScale, item.StoreData.PurchaseScale, 1f);
            PurchaseName.gameObject.SetActive(true);
            FactionIcon.gameObject.SetActive(false);
            EquipmentName.gameObject.SetActive(false);
            PurchaseDesc.gameObject.SetActive(true);
            PurchaseName.text = item.ItemName;
            PurchaseDesc.text = item.ItemDescription;
        }

        // The button shows this cost; its success event, hooked in OpenMenu, drives
        // HandlePurchaseSuccess.
        ResourceButton.SetData(item.StoreData.Resource, item.StoreData.Cost);
        var text = ResourceButton.transform.Find("Text").GetComponent<TextMeshPro>();
        // Hero rewards are labelled as recruiting; everything else is labelled as purchasing.
        if (item.StoreData.RewardData.RewardType == RewardDataManager.RewardType.Hero) {
            text.text = I2.Loc.ScriptLocalization.Other.Recruit;
        } 
        else {
            text.text = I2.Loc.ScriptLocalization.Other.Purchase;
        }

        HOTween.Kill(PurchasePanel.transform);
        // The show target is the world x of PurchasePanelShow, while hiding tweens the local x
        // back to -100.
        HOTween.To(
            PurchasePanel.transform,
            0.35f,
            new TweenParms()
                .AutoKill(true)
                .Prop("position", new Vector3(PurchasePanelShow.Position.x, PurchasePanel.transform.position.y, PurchasePanel.transform.position.z))
        );
    }

    /// <summary>
    /// newItem rides along as the tween's callback parameter. A non-null item is shown once the
    /// slide-out finishes, while null just leaves the panel hidden.
    /// </summary>
    public void ClosePurchasePanel(InventoryItem newItem) {

        HOTween.Kill(PurchasePanel.transform);
        HOTween.To(
            PurchasePanel.transform,
            0.35f,
            new TweenParms()
                .AutoKill(true)
                .Prop("localPosition", new Vector3(PurchaseHidePosition, PurchasePanel.transform.localPosition.y, PurchasePanel.transform.localPosition.z))
                .OnComplete(PurchasePanelCloseComplete, newItem)
        );
    }

    /// <summary>
    /// Runs when the slide-out tween completes, with the item passed to ClosePurchasePanel as its
    /// only parameter.
    /// </summary>
    private void PurchasePanelCloseComplete(TweenEvent callbackData) {

        // check for new data
        if (callbackData.parms.Length > 0) {

            // The parameter is null when the close came from a deselect, a purchase or CloseMenu.
            var newItem = (InventoryItem) callbackData.parms[0];

            // check if we've got new data
            if (newItem != null) {
                // Switching between items: the panel slides out, then slides back in with the new
                // item.
                OpenPurchasePanel(newItem);
            }

            // we need to determine if we are closing the whole menu or not
            else if (IsClosingMenu) {
                // Deactivates the screen only after the panel has finished hiding during a
                // CloseMenu.
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handles three cases: clicking the selected row closes the panel, clicking with nothing
    /// selected opens one, and clicking another row swaps the selection.
    /// </summary>
    public void HandleItemClick(InventoryItem item) {

        // clicking the button twice will close the current panel
        if (CurrentItem == item) {
            CurrentItem.Highlight(false);
            CurrentItem = null;
            ClosePurchasePanel(null);
        }

        // clicking the button with no current panel will open one
        else if (CurrentItem == null) {
            item.Highlight(true);
            CurrentItem = item;
            OpenPurchasePanel(item);
        }

        // clicking another item button will close the current panel and open a new one
        else {
            CurrentItem.Highlight(false);
            item.Highlight(true);
            CurrentItem = item;
            // Passing the item makes the completion callback reopen the panel for it.
            ClosePurchasePanel(item);
        }
    }

    /// <summary>
    /// Raises the success event.
    /// </summary>
    /// <param name="transactionRecord">Transaction record.</param>
    private void HandlePurchaseSuccess(PlayerManager.TransactionRecord transactionRecord) {

        // A success with no selected item is ignored.
        if (CurrentItem != null) {

            // Add transaction data
            transactionRecord.SetData("Purchase Reward", "Traveling Merchant", PlayerManager.TransactionRecord.AcquireType.Earned);

            // Play reward animation and give reward to player
            CurrentItem.RewardData.DeliverReward(transactionRecord, I2.Loc.ScriptLocalization.BuildingNames.TravelingMerchant);
            // The reward is delivered before the purchase is recorded, then both are saved
            // together below.
            CurrentItem.RewardData.PlayRewardEffect();

            // Increment quest progress
            BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("PurchaseItem", 1);

            // add to purchase list
            BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant.AddPurchaseItem(CurrentItem.StoreData.ID);
            // The purchased list written here is what OpenMenu checks when it picks an unpurchased
            // item to open.
            BanditsSingleton<PlayerManager>.Instance.Save();

            // Send transaction records
            transactionRecord.Send(true);

            // toggle off purchase status
            CurrentItem.Highlight(true);
            // The row stays highlighted but is marked purchased.
            CurrentItem.TogglePurchased(true);

            // Clearing the selection before closing means the next click opens a panel rather than
            // swapping.
            CurrentItem = null;
            ClosePurchasePanel(null);
        }
    }

    // 1. select one premium item for every group of basic slots
    // 2. fill the remaining slots from the leftover premiums padded with uncommons
    private List<TravelingMerchantDataManager.TravelingMerchantData> GenerateInventory() {

        // Only uncommon items and items above Rare are candidates; other rarities never enter the
        // rolled stock.
        var inventory = new List<TravelingMerchantDataManager.TravelingMerchantData>();

        var uncommons = BanditsSingleton<TravelingMerchantDataManager>.Instance.StoreItems.FindAll(x => x.Rarity == CharacterDataManager.Rarity.Uncommon);
        var premiums = BanditsSingleton<TravelingMerchantDataManager>.Instance.StoreItems.FindAll(x => x.Rarity > CharacterDataManager.Rarity.Rare);

        // shuffle premiums
        GeneralUtils.Shuffle(premiums, new System.Random());

        // pull out premium items first
        for (int i = 0; i < CurrentSlots / BasicItemSlots; i++) {
            // Premium picks equal CurrentSlots / 3 in integer division, so 5 slots give 1 pick and
            // 6 give 2; fewer if premiums run out.
            if (premiums.Count > 0) {
                var item = premiums[0];
                premiums.RemoveAt(0);
                inventory.Add(item);
            }
        }

        // make list including all premium items
        var list = new List<TravelingMerchantDataManager.TravelingMerchantData>();
        // The draw pool starts with one copy of each premium item left over after the picks.
        list.AddRange(premiums);

        // add commons
        var basicItems = CurrentSlots - inventory.Count;
        for (int i = 0; i < basicItems; i++) {

            // check if we need to pad our list for commons
            if (uncommons.Count > 0) {

                // The premiums list does not change inside this loop, so the weight uses the
                // leftover count at the start. With 4 leftovers and 8 uncommons, each uncommon
                // gets 10 * 4 / 8 = 5 copies, so 40 uncommon entries compete with 4 premiums. Max
                // keeps at least 1 copy, even with no premiums left.
                var commonFactorCount = Math.Max(1, CommonOverRareFactor * premiums.Count / uncommons.Count);
                for (int j = 0; j < commonFactorCount; j++) {
                    list.AddRange(uncommons);
                }
            }

            if (list.Count > 0) {
                // select a new item from the list and add
                // shuffle the list
                GeneralUtils.Shuffle(list, new System.Random());
                // Taking the first entry after a shuffle is a uniform pick from the weighted pool.
                var item = list[0];

                // add item
                inventory.Add(item);

                // remove all instances of this item from the list
                list.RemoveAll(x => x == item);
                // Uncommon copies are removed after each pick and re-added with fresh weights on
                // the next pass; the chosen item is removed so it cannot repeat. Leftover premiums
                // stay in the pool.
                list.RemoveAll(x => x.Rarity == CharacterDataManager.Rarity.Uncommon);

                // remove from the uncommon list
                uncommons.RemoveAll(x => x == item);
            }
        }

        // sort by rarity
        inventory.Sort((a, b) => a.Rarity.CompareTo(b.Rarity));

        // The new stock is written to the profile along with the next sale time.
        SaveInventory(inventory);

        return inventory;
    }

    private void SaveInventory(List<TravelingMerchantDataManager.TravelingMerchantData> inventory) {
        var traveling = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant;
        // The stored stock is cleared first, so only this roll remains.
        traveling.ClearMerchantInventory();

        foreach (var item in inventory) {
            traveling.AddInventory(item);
        }

        // These three steps strip hours, minutes and seconds, leaving the start of the current UTC
        // day plus any fraction of a second.
        var nextSale = CurrentTime;
        nextSale = nextSale.AddHours(-nextSale.Hour);
        nextSale = nextSale.AddMinutes(-nextSale.Minute);
        nextSale = nextSale.AddSeconds(-nextSale.Second);

        // StoreRegenTime is parsed as whole seconds, and only its hour, minute and second parts
        // are added, so a day or more is dropped. 75600 gives 21:00 UTC; int.Parse throws on
        // non-numeric text.
        var refreshTime = System.TimeSpan.FromSeconds(int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("StoreRegenTime")));
        nextSale = nextSale.AddHours(refreshTime.Hours);
        nextSale = nextSale.AddMinutes(refreshTime.Minutes);
        nextSale = nextSale.AddSeconds(refreshTime.Seconds);

        // add a day if the next sale is in the past
        if (CurrentTime.Ticks > nextSale.Ticks) {
            nextSale = nextSale.AddDays(1);
        }

        // Stored in DateTime ticks to match the comparisons in OpenMenu and UpdateTimer.
        traveling.StoreNextSaleTime = nextSale.Ticks;

        BanditsSingleton<PlayerManager>.Instance.Save();
    }

    private List<TravelingMerchantDataManager.TravelingMerchantData> LoadInventory() {
        var travelingMerchant = BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TravelingMerchant;
        var inventory = new List<TravelingMerchantDataManager.TravelingMerchantData>();

        foreach (var item in travelingMerchant.StoreInventoryEx) {

            // Saved IDs that no longer match any store item are dropped.
            var store = BanditsSingleton<TravelingMerchantDataManager>.Instance.StoreItems.Find(x => x.ID == item.InventoryID);
            if (store != null) {
                inventory.Add(store);
            }
        }

        // need to add more items to the list
        var shouldSave = false;

        // Tops up the stock with random premium items when it has fewer entries than slots, for
        // example after the slot count grows.
        while (inventory.Count < CurrentSlots) {
            // Candidates are premium items not already in the stock, so no item is added twice.
            var existingItems = BanditsSingleton<TravelingMerchantDataManager>.Instance.StoreItems.FindAll(x => x.Rarity > CharacterDataManager.Rarity.Rare && !inventory.Contains(x));

            if (existingItems.Count > 0) {
                // The upper bound of the integer Range overload is exclusive, so every candidate
                // index can be chosen.
                var item = existingItems[UnityEngine.Random.Range(0, existingItems.Count)];
                if (!inventory.Exists(x => x == item)) {
                    travelingMerchant.AddInventory(item);
                    inventory.Add(item);

                    shouldSave = true;
                }
            }
            else break; // something might be broken
        }

        // The profile is saved only when the top-up added something.
        if (shouldSave) {
            BanditsSingleton<PlayerManager>.Instance.Save();
        }

        return inventory;
    }
}
