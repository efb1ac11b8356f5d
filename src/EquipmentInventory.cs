using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's unequipped equipment of one type (rings, belts or charms), a page at a time, as items to drag
/// onto a hero's slot or the trading post's forge. The items' drag events are handed on.
/// </summary>
public class EquipmentInventory : BanditsBehaviour
{
    #region Public Events
    public event DragItem.DragTransferDelegate OnDragTransfer;
    public event DragItem.DragItemDelegate OnDragStart;
    public event DragItem.DragItemDelegate OnDragStop;
    #endregion

    #region Public Members
    public EquipmentDragItem ItemTemplate;
    public int ItemsPerPage = 8;
    public float ItemSpacing = 60f;
    public List<EquipmentDragItem> itemList = new List<EquipmentDragItem>();
    #endregion

    #region Private Members
    private HeroProfile heroProfile;
    private EquipmentDataManager.Type currentType = EquipmentDataManager.Type.Ring;
    private int pageIndex;
    #endregion

    #region Public Properties
    public bool ShowAll { get; private set; }

    public EquipmentDataManager.Type CurrentType
    {
        get { return currentType; }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Shows the equipment for the hero (greyed out when the hero can't wear it), or all of it.
    /// </summary>
    public void SetData(HeroProfile hero, bool showAll = false)
    {
        heroProfile = hero;
        ShowAll = showAll;
        pageIndex = 0;
    }

    public void ShowRings()
    {
        ShowType(EquipmentDataManager.Type.Ring);
    }

    public void ShowBelts()
    {
        ShowType(EquipmentDataManager.Type.Belt);
    }

    public void ShowCharms()
    {
        ShowType(EquipmentDataManager.Type.Charm);
    }

    public void NextPage()
    {
        pageIndex++;
        PageRefresh();
    }

    public void PreviousPage()
    {
        pageIndex = Mathf.Max(0, pageIndex - 1);
        PageRefresh();
    }

    public void PageRefresh()
    {
        List<EquipmentProfile> equipment = BanditsSingleton<PlayerManager>.Instance.ProfileData.Equipments
            .Where(x => BanditsUtils.ValidEquipmentProfile(x) && BanditsSingleton<EquipmentDataManager>.Instance.FindItem(x.EquID).Template.Type == currentType)
            .ToList();

        int pages = Mathf.Max(1, Mathf.CeilToInt(equipment.Count / (float)ItemsPerPage));
        pageIndex = Mathf.Clamp(pageIndex, 0, pages - 1);
        List<EquipmentProfile> page = equipment.Skip(pageIndex * ItemsPerPage).Take(ItemsPerPage).ToList();

        foreach (EquipmentDragItem item in transform.ShowCopies(itemList, ItemTemplate, page.Count, new Vector3(ItemSpacing, 0f, 0f)))
        {
            item.OnDragTransfer += HandleDragTransfer;
            item.OnDragStart += HandleDragStart;
            item.OnDragStop += HandleDragStop;
        }
        for (int i = 0; i < page.Count && i < itemList.Count; i++)
        {
            itemList[i].ToggleAllowDrag(true);
            itemList[i].SetData(page[i], ShowAll ? null : heroProfile);
        }

        if (ItemTemplate != null)
        {
            ItemTemplate.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Private Methods
    private void ShowType(EquipmentDataManager.Type type)
    {
        currentType = type;
        pageIndex = 0;
        PageRefresh();
    }

    private void HandleDragTransfer(DragItem dragFrom, DragItem dragTo)
    {
        if (OnDragTransfer != null)
        {
            OnDragTransfer(dragFrom, dragTo);
        }
    }

    private void HandleDragStart(DragItem dragItem)
    {
        if (OnDragStart != null)
        {
            OnDragStart(dragItem);
        }
    }

    private void HandleDragStop(DragItem dragItem)
    {
        if (OnDragStop != null)
        {
            OnDragStop(dragItem);
        }
    }
    #endregion
}
