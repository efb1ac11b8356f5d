/*
 * Shows one slot of a crafting building's queue. SetData(int) draws a locked slot that shows an
 * unlock rank. SetData(building, index) finds the recipe whose ID matches the building's crafting
 * ID at that index, and shows its reward icon and enables the button when one is found. Each
 * frame, only the slot at index 0 updates its countdown from the recipe time and the stored start
 * time. A click raises OnClick.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(BaseButton))]
public class QueueItem : BanditsBehaviour
{
    public tk2dSprite Icon;

    public tk2dSprite Lock;

    public TextMeshPro LockRank;

    public TextMeshPro Time;

    private BaseButton baseButton;

    private int craftingIndex;

    private CraftingDataManager.CraftingData craftingData;

    private CraftingBuilding craftingBuilding;

    public delegate void QueueItemDelegate(QueueItem queueItem);

    public event QueueItemDelegate OnClick;

    private void Awake()
    {
        this.baseButton = this.GetComponent<BaseButton>();
    }

    public void SetData(int unlockRank)
    {
        this.Icon.gameObject.SetActive(false);
        this.Time.gameObject.SetActive(false);
        this.Lock.gameObject.SetActive(true);
        this.baseButton.Enabled = false;
        this.LockRank.SetText(ScriptLocalization.Town.UnlockRank, unlockRank);
    }

    public void SetData(Building buildingToAssign, int index)
    {
        this.Lock.gameObject.SetActive(false);
        this.craftingIndex = index;
        this.craftingBuilding = buildingToAssign as CraftingBuilding;
        // When no craftable matches the ID stored at this index, craftingData is null and the slot
        // shows as empty and disabled.
        this.craftingData = BanditsSingleton<CraftingDataManager>.Instance.GameCraftables.Find(x => x.ID == this.craftingBuilding.CraftingProfile.BuildingCraftingID[index]);
        if (this.craftingData == null)
        {
            this.Icon.gameObject.SetActive(false);
            this.Time.gameObject.SetActive(false);
            this.baseButton.Enabled = false;
        }
        else
        {
            this.Icon.gameObject.SetActive(true);
            this.Time.gameObject.SetActive(true);
            this.baseButton.Enabled = true;
            this.craftingData.Reward.SetIcon(this.Icon.gameObject, BanditsUtils.IconType.Medium);
        }
    }

    private void Update()
    {
        // Only the first queue slot counts down; later slots keep whatever text their Time label
        // already has.
        if (this.craftingBuilding != null && this.craftingIndex == 0 && this.craftingData != null)
        {
            // Remaining time is the recipe time minus time elapsed since the stored start. For
            // example, a recipe time of 7200 with 1800 elapsed leaves 5400, which is shown in
            // clock form.
            int lapse = GameManager.Instance.CurrentTime - this.craftingBuilding.CraftingProfile.BuildingCraftingTime[this.craftingIndex];
            int time = this.craftingData.Time;
            int remaining = time - lapse;
            // Values above 60*60*24 are formatted with ConvertToBanditsTime; all others, including
            // negative ones after the recipe time has passed, use ConvertToClockTime.
            if (remaining > 60 * 60 * 24)
            {
                this.Time.text = BanditsUtils.ConvertToBanditsTime(remaining);
            }
            else
            {
                this.Time.text = GeneralUtils.ConvertToClockTime(remaining);
            }
        }
    }

    private void HandleClick()
    {
        if (this.OnClick != null)
        {
            this.OnClick(this);
        }
    }
}
