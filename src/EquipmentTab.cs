/*
 * Lets the player equip a hero by dragging inventory items onto the ring, belt or charm slot.
 * Awake subscribes to the inventory's drag events and OnDestroy removes those handlers. While a
 * drag runs, only the slot matching the item's template type stays enabled. A drop onto another
 * item caches the source and target, opens an add or replace popup, and hides the source. Success
 * equips through PlayerManager, saves and refreshes; closing shows the source again. SetData must
 * run before any drop, because the popups and Equip use the stored heroProfile.
 */
using UnityEngine;
using System;

public class EquipmentTab : BanditsBehaviour
{
    public EquipmentDragItem RingSlot;
    public EquipmentDragItem BeltSlot;
    public EquipmentDragItem CharmSlot;
    public EquipmentInventory Inventory;
    public EquipConfirmAddPopup AddPopup;
    public EquipConfirmReplacePopup ReplacePopup;

    private HeroProfile heroProfile;
    private EquipConfirmPopup currentPopup;

    private EquipmentDragItem cacheTo;
    private EquipmentDragItem cacheFrom;

    private void Awake()
    {
        // Clears the local x and y offset and keeps the current depth (z).
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
        Inventory.OnDragTransfer += HandleDragTransfer;
        Inventory.OnDragStart += HandleDragStart;
        Inventory.OnDragStop += HandleDragStop;
    }

    private void Start()
    {
        // Equipped slots are drop targets only, so an equipped item cannot be dragged back out.
        RingSlot.ToggleAllowDrag(false);
        BeltSlot.ToggleAllowDrag(false);
        CharmSlot.ToggleAllowDrag(false);
    }

    private void OnDestroy()
    {
        Inventory.OnDragTransfer -= HandleDragTransfer;
        Inventory.OnDragStart -= HandleDragStart;
        Inventory.OnDragStop -= HandleDragStop;
    }

    public void SetData(HeroProfile heroProfile)
    {
        this.heroProfile = heroProfile;
        RingSlot.SetData(heroProfile.Ring, heroProfile);
        BeltSlot.SetData(heroProfile.Belt, heroProfile);
        CharmSlot.SetData(heroProfile.Charm, heroProfile);
        Inventory.SetData(heroProfile);
        Inventory.ShowRings();
    }

    private void HandleDragTransfer(DragItem dragFrom, DragItem dragTo)
    {
        // Dropping an item back on its own origin opens no popup.
        if (dragFrom == dragTo) return;

        cacheFrom = dragFrom as EquipmentDragItem;
        cacheTo = dragTo as EquipmentDragItem;
        // A target counts as empty when its profile is null or its EquID is 0; only then is the
        // add popup used.
        if (cacheTo.EquipmentData.Profile == null || cacheTo.EquipmentData.Profile.EquID == 0)
        {
            AddPopup.SetData(cacheFrom.EquipmentData.Profile, heroProfile);
            currentPopup = AddPopup;
        }
        else
        {
            ReplacePopup.SetData(cacheFrom.EquipmentData.Profile, cacheTo.EquipmentData.Profile, heroProfile);
            currentPopup = ReplacePopup;
        }

        // Handlers are attached on each drop and detached in both HandleEquipSuccess and
        // HandleClose, so they do not pile up across popups.
        currentPopup.OnEquipSuccess += HandleEquipSuccess;
        currentPopup.OnClose += HandleClose;
        currentPopup.OpenPopup();
        // The dragged item stays hidden while the popup is open; HandleClose shows it again.
        cacheFrom.gameObject.SetActive(false);
    }

    private void HandleEquipSuccess()
    {
        S13Audio.AudioManager.Instance.PlayAudio("ui_equip_item");
        currentPopup.OnEquipSuccess -= HandleEquipSuccess;
        currentPopup.OnClose -= HandleClose;
        // Equips and saves first, then shows the new item in the target slot and refreshes the
        // inventory page.
        PlayerManager.Instance.Equip(heroProfile, cacheFrom.EquipmentData.Profile);
        PlayerManager.Instance.Save();
        cacheTo.SetData(cacheFrom.EquipmentData.Profile, heroProfile);
        Inventory.PageRefresh();
    }

    private void HandleClose()
    {
        currentPopup.OnEquipSuccess -= HandleEquipSuccess;
        currentPopup.OnClose -= HandleClose;
        cacheFrom.gameObject.SetActive(true);
        cacheFrom = null;
        cacheTo = null;
    }

    private void HandleDragStart(DragItem dragItem)
    {
        // All slots are disabled first, so only the one matching the dragged item's type is
        // enabled again below.
        RingSlot.SetEnabled(false);
        BeltSlot.SetEnabled(false);
        CharmSlot.SetEnabled(false);
        
        var dragEquipment = dragItem as EquipmentDragItem;
        var itemData = EquipmentDataManager.Instance.FindItem(dragEquipment.EquipmentData.Profile.EquID);
        
        switch (itemData.Template.Type)
        {
            case EquipmentDataManager.Type.Ring:
                RingSlot.SetEnabled(true);
                break;
            case EquipmentDataManager.Type.Belt:
                BeltSlot.SetEnabled(true);
                break;
            case EquipmentDataManager.Type.Charm:
                CharmSlot.SetEnabled(true);
                break;
            // Any other item type leaves every slot disabled until the drag stops.
            default:
                break;
        }
    }

    private void HandleDragStop(DragItem dragItem)
    {
        RingSlot.SetEnabled(true);
        BeltSlot.SetEnabled(true);
        CharmSlot.SetEnabled(true);
    }
}
