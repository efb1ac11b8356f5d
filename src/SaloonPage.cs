/*
 * Manages the saloon's hero slots. SetData clears every slot and then refills the slots in order
 * from the player's saved saloon hero list, stopping when slots run out. Placing a hero copies its
 * metadata into a slot's selector, hides the source entry and adds the hero to the saloon; placing
 * over an existing hero removes that hero from the saloon. Dragging a slotted hero onto another
 * slot swaps the two, while dropping it elsewhere removes it from the saloon and clears its slot.
 * Changes raise OnSaloonChange, and drag events are relayed to listeners.
 */
using UnityEngine;
using System;
using System.Security;

using System.Collections.Generic;
using TMPro;

public class SaloonPage : BanditsBehaviour
{

/*********************************************
* Internal Classes
*******************************************/
#region internal structures
[System.Serializable]
public class Slot
{
    public HeroDragItem SelectItem;
    /// <summary>
    /// Source entry whose VisibleToggle is restored when the slot is cleared or replaced.
    /// </summary>
    public HeroDragItem.HeroMetaData OrigData;

    /// <summary>
    /// True while the slot holds a hero; AddSlot uses it to find the first free slot.
    /// </summary>
    public bool Set { get; set; }
}
public delegate void SaloonPageDelegate();
#endregion //internal classes

    /*********************************************
    * Variables
    *******************************************/
    #region public variables
    public event SaloonPageDelegate OnSaloonChange = null;
    public event DragItem.DragItemDelegate OnHeroDragStart = null;
    public event DragItem.DragItemDelegate OnHeroDragStop = null;

    public Filter SaloonFilter { get; private set; }
    #endregion //public variables

    #region protected variables
    
    #endregion //protected variables

    #region private variables
    /// <summary>
    /// Slots are filled and searched in list order.
    /// </summary>
    public List<Slot> SlotItems = new List<Slot>();

    #endregion //private variables

    /*********************************************
    * Functions
    *******************************************/
    #region public methods
    #region built in
    void Awake()
    { 
        // Keeps the page's depth and places it 22 units below its parent's origin.
        transform.localPosition = new Vector3(0f, -22f, transform.localPosition.z);
        foreach (Slot slotItem in SlotItems)
        {
            // Every slot starts empty and hidden.
            ClearBooster(slotItem);

            slotItem.SelectItem.OnDragStart += HandleOnDragStart;
            slotItem.SelectItem.OnDragStop += HandleOnDragStop;
        }

        SaloonFilter = new Filter();
        SaloonFilter.displaySaloon = false;
    }

    void OnDestroy()
    {
        foreach (Slot slotItem in SlotItems)
        {
            slotItem.SelectItem.OnDragStart -= HandleOnDragStart;
            slotItem.SelectItem.OnDragStop -= HandleOnDragStop;
        }
    }
    #endregion //built in

    public void SetData()
    { 
        // Clearing first means no earlier contents linger. For example, three saved heroes and
        // five slots fill slots 0 to 2 and leave slots 3 and 4 empty.
        ClearAllSlots();

        int slotIndex = 0;
        foreach (ulong heroId in BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.Saloon.SaloonHeroes)
        {
            if (slotIndex >= SlotItems.Count)
                break;

            HeroProfile profile = BanditsSingleton<PlayerManager>.Instance.FindHero(heroId);

            SlotItems[slotIndex].SelectItem.gameObject.SetActive(true);
            SlotItems[slotIndex].SelectItem.SetData(new HeroDragItem.HeroMetaData(profile));
            // Each loaded hero goes through AddSlot, which adds it to the saloon again and saves.
            AddSlot(SlotItems[slotIndex].SelectItem);
            ++slotIndex;
        }
    }

    public void AddSlot(HeroDragItem heroItem)
    {
        foreach (Slot slotItem in SlotItems)
        {

            // Dropping on a slot's selector or its sibling targets that slot. A hero that is not
            // being dragged and has no collision goes to the first slot whose Set is false. The
            // first slot that matches wins, and nothing happens if none matches.
            if (heroItem.Collision == slotItem.SelectItem)
            {
                AddSlotInternal(slotItem, heroItem);
                break;
            }
            else if (heroItem.Collision == slotItem.SelectItem.Sibling)
            {
                AddSlotInternal(slotItem, heroItem);
                break;
            }
            else if (heroItem.Collision == null && !heroItem.HeroData.IsDragging && slotItem.Set == false)
            {
                AddSlotInternal(slotItem, heroItem);
                break;
            }
        }
    }

    private void AddSlotInternal(Slot slot, HeroDragItem heroItem)
    {
        slot.SelectItem.gameObject.SetActive(true);
        slot.Set = true;

        // Replacing a hero shows its source entry again and removes it from the saloon.
        if (slot.OrigData != null)
        {
            slot.OrigData.VisibleToggle = true;
            BanditsSingleton<PlayerManager>.Instance.RemoveFromSaloon(slot.OrigData.Profile);
        }

        slot.OrigData = heroItem.HeroData;

        // The metadata is reset before it is copied, and then the source entry is hidden.
        slot.OrigData.Reset();

        slot.SelectItem.CopyData(slot.OrigData);

        slot.OrigData.VisibleToggle = false;

        // Each placement is saved immediately.
        BanditsSingleton<PlayerManager>.Instance.AddToSaloon(heroItem.Profile);
        BanditsSingleton<PlayerManager>.Instance.Save();
        InvokeSaloonChange();
    }

    private void SwapSlot(Slot source, Slot target)
    {
        // Captures both slots' data before changing either. Missing metadata or a missing profile
        // counts as no hero. For example, moving filled slot A onto empty slot B leaves B with A's
        // hero and OrigData, while A becomes hidden with empty metadata.
        HeroDragItem.HeroMetaData origData = target.OrigData;
        HeroDragItem.HeroMetaData itemData = target.SelectItem.HeroData;
        if (itemData == null || itemData.Profile == null)
            itemData = null;

        HeroDragItem.HeroMetaData origData2 = source.OrigData;
        HeroDragItem.HeroMetaData itemData2 = source.SelectItem.HeroData;
        if (itemData2 == null || itemData2.Profile == null)
            itemData2 = null;

        // The target slot takes the source slot's hero, or is emptied if the source had none.
        target.SelectItem.gameObject.SetActive(itemData2 != null);
        target.Set = (itemData2 != null);
        if (itemData2 != null)
        { 
            itemData2.Reset();
            target.SelectItem.SetData(itemData2);
            target.OrigData = origData2;
        }
        else
        {
            target.SelectItem.SetData(new HeroDragItem.HeroMetaData());
            target.OrigData = null;
        }

        source.SelectItem.gameObject.SetActive(itemData != null);
        source.Set = (itemData != null);
        if (itemData != null)
        {
            itemData.Reset();
            source.SelectItem.SetData(itemData);
            source.OrigData = origData;
        }
        else
        {
            source.SelectItem.SetData(new HeroDragItem.HeroMetaData());
            source.OrigData = null;
        }

        InvokeSaloonChange();
    }

    private void ClearBooster(Slot slot)
    {
        // The slot is always hidden, but the rest runs only for a filled slot, so clearing an
        // empty slot raises no change event.
        slot.SelectItem.gameObject.SetActive(false);
        if (slot.Set)
        {
            if (slot.OrigData != null)
            {
                slot.OrigData.VisibleToggle = true;
                slot.OrigData = null;
            }

            slot.SelectItem.SetData(new HeroDragItem.HeroMetaData());
            slot.SelectItem.Sibling.ToggleOverlap(false);
            slot.Set = false;
            InvokeSaloonChange();
        }
    }

    public void ClearAllSlots()
    {
        foreach (Slot slotItem in SlotItems)
        {
            ClearBooster(slotItem);
        }
    }

    #endregion //public methods



    /*********************************************
    * Functions
    *******************************************/
    #region private methods
    #region built in
        
    #endregion //built in

    #region public methods
    #region event handling
    private void HandleOnDragStop(DragItem dragItem)
    {
        HeroDragItem castedItem = dragItem as HeroDragItem;

        if (castedItem.Data.IsDragging)
        {
            // Handles the dragged slot's drop. No target removes the hero from the saloon; the
            // slot's own sibling keeps it; another slot swaps the two; any other target removes
            // it.
            foreach (Slot slotItem in SlotItems)
            {
                if (slotItem.SelectItem == castedItem)
                {
                    if (castedItem.Collision == null)
                    {
                        BanditsSingleton<PlayerManager>.Instance.RemoveFromSaloon(castedItem.Profile);
                        ClearBooster(slotItem);
                        break;
                    }
                    else if (slotItem.SelectItem.Sibling == castedItem.Collision)
                    {
                        break;
                    }
                    else
                    { 
                        Slot targetSlot = SlotItems.Find(x => x.SelectItem == castedItem.Collision || x.SelectItem.Sibling == castedItem.Collision);
                        if (targetSlot != null)
                            SwapSlot(slotItem, targetSlot);
                        else
                        {
                            BanditsSingleton<PlayerManager>.Instance.RemoveFromSaloon(castedItem.Profile);
                            ClearBooster(slotItem);
                        }
                        break;
                    }
                }
            }
        }

        // Saves after every drag stop, even when nothing changed.
        BanditsSingleton<PlayerManager>.Instance.Save();

        if (OnHeroDragStop != null)
            OnHeroDragStop(castedItem);
    }

    private void HandleOnDragStart(DragItem dragItem)
    {
        if (OnHeroDragStart != null)
            OnHeroDragStart(dragItem);
    }

    #endregion //event handling

    private void InvokeSaloonChange()
    {
        if (OnSaloonChange != null)
            OnSaloonChange();
    }
    #endregion //public methods
    #endregion //private methods
}
