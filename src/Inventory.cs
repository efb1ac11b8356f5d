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

        List<ItemProfile> held = BanditsSingleton<PlayerManager>.Instance.ProfileData.Items.Where(x => x.Quantity > 0).ToList();
        while (items.Count < held.Count && ItemTemplate != null)
        {
            IconBox item = Instantiate(ItemTemplate);
            item.transform.SetParent(transform, false);
            item.transform.localPosition = ItemTemplate.transform.localPosition + new Vector3(items.Count * ItemSpacing, 0f, 0f);
            items.Add(item);
        }

        for (int i = 0; i < items.Count; i++)
        {
            bool used = i < held.Count;
            items[i].gameObject.SetActive(used);
            if (used)
            {
                items[i].SetData(BanditsSingleton<ItemDataManager>.Instance.FindItem(held[i].ItemID), held[i].Quantity);
            }
        }
    }

    public void CloseMenu()
    {
        IsOpen = false;
        gameObject.SetActive(false);
    }
}
