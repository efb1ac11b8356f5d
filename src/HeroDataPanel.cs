using UnityEngine;

/// <summary>
/// The right-hand panel of the hero menu. It shows the page of its state: the selected hero (overview), the
/// selected mount, the Laboratory's boost page, the promote page (fusion) or the saloon. A tap on a hero or
/// mount in the lists (a drag that ends where it started) selects it; a drop on a page's slot hands it to
/// that page.
/// </summary>
public class HeroDataPanel : BanditsBehaviour
{
    #region Public Delegates
    public delegate void HeroDataPanelDelegate();
    #endregion

    #region Public Events
    public event HeroDataPanelDelegate OnEnterHero;
    public event HeroDataPanelDelegate OnEnterMount;
    public event HeroDataPanelDelegate OnEnterBoost;
    public event HeroDataPanelDelegate OnEnterPromote;
    public event HeroDataPanelDelegate OnEnterSaloon;
    public event HeroDataPanelDelegate OnOpenPanel;
    public event HeroDataPanelDelegate OnClosePanel;
    #endregion

    #region Public Enums
    public enum State
    {
        None,
        Default,
        Overview,
        Mount,
        Boost,
        Fusion,
        Saloon,
    }
    #endregion

    #region Public Members
    public HeroPage heroPage;
    public MountPage mountPage;
    public BoostPage boostPage;
    public PromotePage promotePage;
    public SaloonPage SaloonPage;

    public State currentState = State.None;
    public MountDragItem.MountMetaData currentMount;
    #endregion

    #region Private Members
    private HeroDragItem selectedItem;
    private HeroProfile selectedHero;
    #endregion

    #region Public Properties
    /// <summary>
    /// The selected hero's item. The lists reuse their items for other heroes, so the hero is kept and its
    /// item looked up again.
    /// </summary>
    public HeroDragItem currentSelection
    {
        get
        {
            if (selectedHero != null && (selectedItem == null || selectedItem.Profile != selectedHero))
            {
                selectedItem = System.Array.Find(BanditsSingleton<Heroes>.Instance.GetComponentsInChildren<HeroDragItem>(), x => x.Profile == selectedHero);
            }
            return selectedItem;
        }
        set
        {
            selectedItem = value;
            selectedHero = (value != null) ? value.Profile : null;
        }
    }
    public bool IsOpen { get; private set; }
    #endregion

    #region Opening and Closing
    public void OpenPanel()
    {
        IsOpen = true;
        gameObject.SetActive(true);

        if (OnOpenPanel != null)
        {
            OnOpenPanel();
        }
    }

    public void CloseMenu()
    {
        if (currentState == State.Fusion)
        {
            promotePage.ClearAllRecipes();
        }
        else if (currentState == State.Boost)
        {
            boostPage.ClearAllSlots();
        }
        else if (currentState == State.Saloon)
        {
            SaloonPage.ClearAllSlots();
        }

        currentState = State.None;
        currentSelection = null;
        currentMount = null;
        IsOpen = false;
        gameObject.SetActive(false);

        if (OnClosePanel != null)
        {
            OnClosePanel();
        }
    }

    public void OpenHeroPage()
    {
        ShowPage(State.Overview);
        OpenPanel();

        if (currentSelection != null)
        {
            heroPage.SetData(currentSelection.Profile);
        }

        if (OnEnterHero != null)
        {
            OnEnterHero();
        }
    }

    public void OpenBoostPage()
    {
        ShowPage(State.Boost);
        boostPage.SetData();
        OpenPanel();

        if (OnEnterBoost != null)
        {
            OnEnterBoost();
        }
    }

    public void CloseBoostPage()
    {
        boostPage.ClearAllSlots();
        OpenHeroPage();
    }

    /// <summary>
    /// Opens the promote page for the selected hero (the info tab's promote button).
    /// </summary>
    public void OpenPromotePage()
    {
        if (currentSelection == null || !BanditsUtils.ValidHeroProfile(currentSelection.Profile))
        {
            return;
        }

        ShowPage(State.Fusion);
        promotePage.SetData(currentSelection.HeroData);

        if (OnEnterPromote != null)
        {
            OnEnterPromote();
        }
    }

    public void ClosePromotePage()
    {
        promotePage.ClearAllRecipes();

        if (currentSelection != null && currentSelection.HeroData != null)
        {
            currentSelection.HeroData.IsEnable = true;
        }

        OpenHeroPage();
    }

    public void OpenSaloonPage()
    {
        ShowPage(State.Saloon);
        SaloonPage.SetData();

        if (OnEnterSaloon != null)
        {
            OnEnterSaloon();
        }
    }

    public void SwitchToHeroMenu()
    {
        OpenHeroPage();
    }

    public void SwitchToMountMenu()
    {
        ShowPage(State.Mount);

        if (currentMount != null)
        {
            mountPage.SetData(currentMount.MountData);
        }

        if (OnEnterMount != null)
        {
            OnEnterMount();
        }
    }

    public void Refresh()
    {
        switch (currentState)
        {
            case State.Overview:
                heroPage.RefreshData();
                break;
            case State.Mount:
                mountPage.RefreshData();
                break;
        }
    }
    #endregion

    #region Drag Handling
    public void HandleSelectPanelDragStart(DragItem dragItem)
    {
        HeroDragItem heroItem = dragItem as HeroDragItem;
        if (heroItem != null && currentState == State.Fusion)
        {
            promotePage.HandleSelectPanelDragStart(heroItem);
        }
    }

    /// <summary>
    /// A hero or mount let go: dropped back where it was, it is selected; dropped on a page's slot, the page
    /// takes it.
    /// </summary>
    public void HandleSelectPanelDragStop(DragItem dragItem)
    {
        HeroDragItem heroItem = dragItem as HeroDragItem;
        MountDragItem mountItem = dragItem as MountDragItem;
        bool tapped = dragItem.Collision == null || dragItem.Collision == dragItem.Sibling || dragItem.Collision == dragItem;

        if (mountItem != null)
        {
            if (tapped)
            {
                currentMount = mountItem.MountData;
                mountPage.SetData(currentMount.MountData);
            }
            return;
        }

        if (heroItem == null || !BanditsUtils.ValidHeroProfile(heroItem.Profile))
        {
            return;
        }

        switch (currentState)
        {
            case State.Boost:
                if (!tapped || currentSelection == null)
                {
                    boostPage.AddBooster(heroItem);
                }
                break;

            case State.Fusion:
                if (!tapped)
                {
                    promotePage.SetRecipe(heroItem);
                }
                break;

            case State.Saloon:
                if (!tapped)
                {
                    SaloonPage.AddSlot(heroItem);
                }
                break;

            default:
                if (tapped)
                {
                    Select(heroItem);
                }
                break;
        }
    }
    #endregion

    #region Private Methods
    private void Select(HeroDragItem heroItem)
    {
        if (currentSelection != null && currentSelection != heroItem)
        {
            currentSelection.ToggleSelection(false);
        }

        currentSelection = heroItem;
        heroItem.ToggleSelection(true);

        if (currentState == State.None || currentState == State.Default)
        {
            ShowPage(State.Overview);
            OpenPanel();
        }

        heroPage.SetData(heroItem.Profile);
    }

    private void ShowPage(State state)
    {
        currentState = state;

        heroPage.gameObject.SetActive(state == State.Overview);
        mountPage.gameObject.SetActive(state == State.Mount);
        boostPage.gameObject.SetActive(state == State.Boost);
        promotePage.gameObject.SetActive(state == State.Fusion);
        SaloonPage.gameObject.SetActive(state == State.Saloon);
    }
    #endregion
}
