using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's item inventory menu: each item held, with its quantity.
/// </summary>
public class Inventory : BanditsBehaviour
{
    public IconBox ItemTemplate;
    public float ItemSpacing = 60f;

    private readonly List<IconBox> items = new List<IconBox>();

    public bool IsOpen { get; private set; }

    public void OpenMenu()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu);

        List<ItemProfile> held = BanditsSingleton<PlayerManager>.Instance.ProfileData.Items.Where(x => x.Quantity > 0).ToList();
        transform.ShowCopies(items, ItemTemplate, held.Count, new Vector3(ItemSpacing, 0f, 0f));
        for (int i = 0; i < held.Count && i < items.Count; i++)
        {
            items[i].SetData(BanditsSingleton<ItemDataManager>.Instance.FindItem(held[i].ItemID), held[i].Quantity);
        }
        ItemTemplate.gameObject.SetActive(false);
    }

    public void CloseMenu()
    {
        IsOpen = false;
        gameObject.SetActive(false);
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }
}
