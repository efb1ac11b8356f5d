using UnityEngine;
using TMPro;

/// <summary>
/// Shows how many of an item the player holds, and keeps it current.
/// </summary>
[RequireComponent(typeof(TextMeshPro))]
public class ItemText : BanditsBehaviour
{
    #region Protected Members
    protected string itemName;
    #endregion

    #region Private Members
    private TextMeshPro textMesh;
    private int itemID = -1;
    #endregion

    #region Lifecycle
    protected virtual void Start()
    {
        if (!string.IsNullOrEmpty(itemName))
        {
            ItemDataManager.ItemData itemData = BanditsSingleton<ItemDataManager>.Instance.FindItem(itemName);
            if (itemData != null)
            {
                Setup(itemData.ID);
            }
        }
    }

    private void OnDestroy()
    {
        if (BanditsSingleton<PlayerManager>.Initialized)
        {
            BanditsSingleton<PlayerManager>.Instance.ItemChange -= HandleItemChange;
        }
    }
    #endregion

    #region Public Methods
    public void Setup(int id)
    {
        itemID = id;
        textMesh = GetComponent<TextMeshPro>();

        BanditsSingleton<PlayerManager>.Instance.ItemChange -= HandleItemChange;
        BanditsSingleton<PlayerManager>.Instance.ItemChange += HandleItemChange;

        Refresh();
    }

    public void Refresh()
    {
        if (textMesh != null && itemID >= 0)
        {
            textMesh.text = BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(itemID).ToString();
        }
    }
    #endregion

    #region Private Methods
    private void HandleItemChange(int id, int newAmount)
    {
        if (id == itemID)
        {
            Refresh();
        }
    }
    #endregion
}
