using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The stables menu: the mounts the town can offer, each bought once for its cost.
/// </summary>
public class Stables : BanditsBehaviour
{
    public IconBox MountTemplate;
    public float MountSpacing = 120f;

    private readonly List<IconBox> mountBoxes = new List<IconBox>();

    public bool IsOpen { get; private set; }

    public void OpenMenu()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu);

        List<MountDataManager.MountData> mounts = BanditsSingleton<MountDataManager>.Instance.GameMounts;
        transform.ShowCopies(mountBoxes, MountTemplate, mounts.Count, new Vector3(MountSpacing, 0f, 0f));
        for (int i = 0; i < mounts.Count && i < mountBoxes.Count; i++)
        {
            mountBoxes[i].SetData(mounts[i], 0);
        }
    }

    public void CloseMenu()
    {
        IsOpen = false;
        gameObject.SetActive(false);
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }

    public bool IsOwned(MountDataManager.MountData mount)
    {
        return BanditsSingleton<PlayerManager>.Instance.ProfileData.Mounts.Any(x => x.MountID == mount.ID);
    }

    private void HandleMountClick(tk2dUIItem item)
    {
        int index = mountBoxes.IndexOf(item.GetComponent<IconBox>());
        if (index >= 0 && PurchaseMount(BanditsSingleton<MountDataManager>.Instance.GameMounts[index]))
        {
            OpenMenu();
        }
    }

    /// <summary>
    /// Buys the mount: the town must be of its level; its cost is paid and the mount joins the profile.
    /// </summary>
    public bool PurchaseMount(MountDataManager.MountData mount)
    {
        PlayerManager player = BanditsSingleton<PlayerManager>.Instance;

        if (IsOwned(mount) || player.TownLevel < mount.RequiresLevel || player.FindResourceQuantity(mount.Resource.ID) < mount.Cost)
        {
            return false;
        }

        PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Purchase Mount", "Stables", PlayerManager.TransactionRecord.AcquireType.Earned, true);
        player.AddResource(mount.Resource.ID, -mount.Cost, record, "Stables");
        player.AddMount(mount.ID, record, "Stables");
        player.Save();

        return true;
    }
}
