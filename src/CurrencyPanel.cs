using UnityEngine;

/// <summary>
/// The bar of the player's currencies shown over a menu: one or two resources with their amounts.
/// </summary>
public class CurrencyPanel : BanditsSceneSingleton<CurrencyPanel>
{
    public IconAlignment First;
    public IconAlignment Second;

    public int FirstResourceID { get; private set; }
    public int SecondResourceID { get; private set; }
    public bool IsShown { get; private set; }

    protected override void Init()
    {
        base.Init();
        BanditsSingleton<PlayerManager>.Instance.ResourceChange += HandleResourceChange;
    }

    protected override void OnDestroy()
    {
        if (BanditsSingleton<PlayerManager>.Initialized)
        {
            BanditsSingleton<PlayerManager>.Instance.ResourceChange -= HandleResourceChange;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Shows the panel with one resource, or two (a second ID of 0 shows one).
    /// </summary>
    public void ShowPanel(int firstResourceID, int secondResourceID = 0)
    {
        FirstResourceID = firstResourceID;
        SecondResourceID = secondResourceID;
        IsShown = true;
        gameObject.SetActive(true);
        Refresh();
    }

    public void HidePanel()
    {
        IsShown = false;
        gameObject.SetActive(false);
    }

    private void HandleResourceChange(int resourceID, int newAmount)
    {
        if (IsShown && (resourceID == FirstResourceID || resourceID == SecondResourceID))
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        SetSlot(First, FirstResourceID);
        SetSlot(Second, SecondResourceID);
    }

    private static void SetSlot(IconAlignment slot, int resourceID)
    {
        if (slot == null)
        {
            return;
        }

        ResourceDataManager.ResourceData resource = BanditsSingleton<ResourceDataManager>.Instance.FindResource(resourceID);
        slot.gameObject.SetActive(resource != null);
        if (resource != null)
        {
            slot.SetData(resource, BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(resourceID), BanditsUtils.IconType.Small);
        }
    }
}
