using UnityEngine;

/// <summary>
/// The page of the selected hero in the hero menu, with its tabs: info (level, boost, abilities), training
/// and equipment.
/// </summary>
public class HeroPage : BanditsBehaviour
{
    #region Public Delegates
    public delegate void HeroPageDelegate(HeroProfile profile);
    #endregion

    #region Public Events
    public event HeroPageDelegate OnSetData;
    #endregion

    #region Public Enums
    public enum Tab
    {
        Info,
        Ability,
        Equipment,
    }
    #endregion

    #region Public Members
    public InfoTab InfoTab;
    public AbilityTab AbilityTab;
    public EquipmentTab EquipTab;
    #endregion

    #region Public Properties
    public HeroProfile Profile { get; private set; }

    public Tab CurrentTab { get; private set; }
    #endregion

    #region Public Methods
    public void SetData(HeroProfile profile)
    {
        Profile = profile;
        LoadTab(CurrentTab);

        if (OnSetData != null)
        {
            OnSetData(profile);
        }
    }

    public void LoadInfoTab()
    {
        LoadTab(Tab.Info);
    }

    public void LoadAbilityTab()
    {
        LoadTab(Tab.Ability);
    }

    public void LoadEquipTab()
    {
        LoadTab(Tab.Equipment);
    }

    public void RefreshData()
    {
        LoadTab(CurrentTab);
    }
    #endregion

    #region Private Methods
    private void LoadTab(Tab tab)
    {
        CurrentTab = tab;

        if (InfoTab != null)
        {
            InfoTab.gameObject.SetActive(tab == Tab.Info);
        }
        if (AbilityTab != null)
        {
            AbilityTab.gameObject.SetActive(tab == Tab.Ability);
        }
        if (EquipTab != null)
        {
            EquipTab.gameObject.SetActive(tab == Tab.Equipment);
        }

        if (!BanditsUtils.ValidHeroProfile(Profile))
        {
            return;
        }

        switch (tab)
        {
            case Tab.Info:
                if (InfoTab != null)
                {
                    InfoTab.SetData(Profile);
                    InfoTab.RefreshData();
                }
                break;
            case Tab.Ability:
                if (AbilityTab != null)
                {
                    AbilityTab.SetData(Profile);
                }
                break;
            case Tab.Equipment:
                if (EquipTab != null)
                {
                    EquipTab.SetData(Profile);
                }
                break;
        }
    }
    #endregion
}
