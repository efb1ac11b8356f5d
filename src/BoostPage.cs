using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Laboratory's page: heroes dragged onto its slots are turned into essence. Each gives essence by the
/// "EssenceFromHero" equation at its level, and the copper cost is the "EssenceCost" equation of the gain.
/// </summary>
public class BoostPage : BanditsBehaviour
{
    #region Nested Classes
    [System.Serializable]
    public class BoosterSlot
    {
        public HeroDragItem selectItem;
        public HeroDragItem.HeroMetaData OrigData;
    }
    #endregion

    #region Public Delegates
    public delegate void BoostPageDelegate();
    #endregion

    #region Public Events
    public event BoostPageDelegate OnBoostChange;
    public event BoostPageDelegate OnBoostActivate;
    public event DragItem.DragItemDelegate OnHeroDragStart;
    public event DragItem.DragItemDelegate OnHeroDragStop;
    #endregion

    #region Public Members
    public List<BoosterSlot> BoosterItems = new List<BoosterSlot>();
    public ResourcesSpendButton BoostButton;
    public TMPro.TextMeshPro GainLabel;
    #endregion

    #region Public Properties
    public int EssenceGain { get; private set; }

    public int CopperCost { get; private set; }
    #endregion

    #region Lifecycle
    private void Awake()
    {
        foreach (BoosterSlot slot in BoosterItems)
        {
            if (slot.selectItem != null)
            {
                slot.selectItem.OnDragStart += HandleDragStart;
                slot.selectItem.OnDragStop += HandleDragStop;
            }
        }

        if (BoostButton != null)
        {
            BoostButton.OnClickSuccess += HandleClickSuccess;
        }
    }

    private void OnDestroy()
    {
        if (BoostButton != null)
        {
            BoostButton.OnClickSuccess -= HandleClickSuccess;
        }
    }
    #endregion

    #region Public Methods
    public void SetData()
    {
        ClearAllSlots();
    }

    public void ClearAllSlots()
    {
        foreach (BoosterSlot slot in BoosterItems)
        {
            slot.OrigData = null;
            if (slot.selectItem != null)
            {
                slot.selectItem.SetData(new HeroDragItem.HeroMetaData());
            }
        }

        Refresh();
    }

    /// <summary>
    /// Puts the hero in the first free slot; a hero in the team or the saloon can't go.
    /// </summary>
    public bool AddBooster(HeroDragItem heroItem)
    {
        HeroProfile profile = heroItem.Profile;
        if (!BanditsUtils.ValidHeroProfile(profile) || BanditsSingleton<PlayerManager>.Instance.IsAttacker(profile) ||
            BanditsSingleton<PlayerManager>.Instance.IsInSaloon(profile) || Boosters().Contains(profile))
        {
            return false;
        }

        BoosterSlot free = BoosterItems.Find(x => x.OrigData == null);
        if (free == null)
        {
            return false;
        }

        free.OrigData = heroItem.HeroData;
        free.selectItem.CopyData(heroItem.HeroData);
        heroItem.HeroData.IsEnable = false;
        Refresh();

        return true;
    }

    public void RemoveBooster(BoosterSlot slot)
    {
        if (slot.OrigData != null)
        {
            slot.OrigData.IsEnable = true;
        }

        slot.OrigData = null;
        slot.selectItem.SetData(new HeroDragItem.HeroMetaData());
        Refresh();
    }

    public List<HeroProfile> Boosters()
    {
        List<HeroProfile> boosters = new List<HeroProfile>();
        foreach (BoosterSlot slot in BoosterItems)
        {
            if (slot.OrigData != null && slot.OrigData.Profile != null)
            {
                boosters.Add(slot.OrigData.Profile);
            }
        }

        return boosters;
    }
    #endregion

    #region Private Methods
    private void Refresh()
    {
        EssenceGain = 0;
        foreach (HeroProfile profile in Boosters())
        {
            EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceFromHero");
            parser.SetParam("level", profile.HeroLevel);
            EssenceGain += (int)parser.Evaluate();
        }

        EquationParser costParser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceCost");
        costParser.SetParam("gain", EssenceGain);
        CopperCost = EssenceGain > 0 ? (int)costParser.Evaluate() : 0;

        if (GainLabel != null)
        {
            GainLabel.text = EssenceGain.ToString();
        }

        if (BoostButton != null)
        {
            BoostButton.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.CopperID), CopperCost);
            BoostButton.Enabled = EssenceGain > 0;
        }

        if (OnBoostChange != null)
        {
            OnBoostChange();
        }
    }

    private void HandleClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        List<HeroProfile> boosters = Boosters();
        if (boosters.Count == 0)
        {
            return;
        }

        transactionRecord.SetData("Sacrifice Heroes", "Lab", PlayerManager.TransactionRecord.AcquireType.Earned);
        int gain = EssenceGain;

        foreach (HeroProfile profile in boosters)
        {
            BanditsSingleton<PlayerManager>.Instance.RemoveHero(profile, transactionRecord, "Lab");
        }

        BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID, gain, transactionRecord, "Lab", OverflowType.Inbox);
        BanditsSingleton<PlayerManager>.Instance.Save();
        BanditsSingleton<GameManager>.Instance.SacrificeTutorialActive = false;

        ClearAllSlots();

        if (OnBoostActivate != null)
        {
            OnBoostActivate();
        }
    }

    private void HandleDragStart(DragItem dragItem)
    {
        if (OnHeroDragStart != null)
        {
            OnHeroDragStart(dragItem);
        }
    }

    private void HandleDragStop(DragItem dragItem)
    {
        BoosterSlot slot = BoosterItems.Find(x => x.selectItem == dragItem);
        if (slot != null && dragItem.Collision != dragItem.Sibling)
        {
            RemoveBooster(slot);
        }

        if (OnHeroDragStop != null)
        {
            OnHeroDragStop(dragItem);
        }
    }
    #endregion
}
