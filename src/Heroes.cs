/*
 * Coordinates a hero and mount management screen built from a hero selection list, a team page, a
 * mount panel and a data panel. It relays each panel's events to the others so that drags and page
 * changes keep every view in step. Init subscribes to the child panels' events and hides the
 * object, and OnDestroy removes those same subscriptions along with the back-button callback. The
 * Open methods activate the object and arrange the panels for the hero, boost or saloon view, and
 * each one registers a back-button callback. Drag-start handlers pass the item to the data panel
 * or switch off parts of the other panels, and drag-stop handlers switch them back on and refresh
 * the lists. Its own events let outside listeners react to opening, closing, boosting and
 * promoting.
 */
using UnityEngine;
using I2.Loc;

public class Heroes : BanditsSceneSingleton<Heroes>
{
    //  Delegates
    public delegate void HeroesMenuDelegate();

    //  Events
    public event HeroesMenuDelegate OnOpen;
    /// <summary>
    /// OnClose is raised from CloseMenu after the panels have closed and before the back-button
    /// callback is removed. OnOpen is raised whenever the selection panel reports that it opened.
    /// </summary>
    public event HeroesMenuDelegate OnClose;
    public event HeroesMenuDelegate OnEnterBoost;
    public event HeroesMenuDelegate OnBoostActivate;
    /// <summary>
    /// OnEnterPromote fires after both lists are refreshed and before the promote tutorial is
    /// activated.
    /// </summary>
    public event HeroesMenuDelegate OnEnterPromote;
    public event HeroesMenuDelegate OnPromoteActivate;
    /// <summary>
    /// Relayed unchanged from the data panel's OnOpenPanel event.
    /// </summary>
    public event HeroesMenuDelegate OnDataPanelOpen;

    //  Serialized
    public HeroDataPanel DataPanel;
    public HeroSelectionPanel SelectionPanel;
    public MountSelectionPanel MountPanel;
    public TeamPage TeamPage;
    public GameObject TeamMountFrame;
    public tk2dTiledSprite Backdrop;
    public TabButton HeroTab;
    public TabButton MountTab;
    public TMPro.TextMeshPro Title;
    /// <summary>
    /// Local X of the team page in the boost and saloon layouts, where the team mount frame is
    /// hidden.
    /// </summary>
    public float TeamPageCenter;
    /// <summary>
    /// Local X of the team page in the hero layout, which also shows the team mount frame.
    /// </summary>
    public float TeamPageNormal = -38.3f;

    /// <summary>
    /// Optional; when it is null, entering the promote page shows no tutorial.
    /// </summary>
    public ContextualTutorial PromoteTutorial;

    //  MonoBehaviour member methods

    protected override void Init()
    {
        base.Init();

        // Moves the menu to its parent's origin in X and Y while keeping its depth.
        transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);

        // Every subscription here has a matching removal in OnDestroy. Adding one without the
        // other leaves a handler on a child panel after this object is gone.
        SelectionPanel.OnHeroDragStop += HandleSelectPanelDragStop;
        SelectionPanel.OnHeroDragStart += HandleSelectPanelDragStart;
        SelectionPanel.OnOpenPanel += HandleSelectPanelOpen;
        SelectionPanel.OnClosePanel += HandleSelectPanelClose;

        MountPanel.OnMountDragStop += HandleMountPanelDragStop;
        MountPanel.OnMountDragStart += HandleMountPanelDragStart;
        MountPanel.OnClosePanel += HandleMountPanelClose;

        DataPanel.OnEnterHero += HandleOnEnterHero;
        DataPanel.OnEnterMount += HandleOnEnterMount;
        DataPanel.OnEnterBoost += HandleOnEnterBoost;
        DataPanel.OnEnterPromote += HandleOnEnterPromote;
        DataPanel.OnEnterSaloon += HandleOnEnterSaloon;
        DataPanel.OnOpenPanel += HandleOnOpenDataPanel;
        DataPanel.OnClosePanel += HandleOnCloseDataPanel;

        // The boost, promote and saloon pages share the same drag handlers, so a drag from any of
        // them disables the selection panel, the team page and the team mount in the same way.
        DataPanel.boostPage.OnBoostChange += HandleOnBoostChange;
        DataPanel.boostPage.OnBoostActivate += HandleOnBoostActivate;
        DataPanel.boostPage.OnHeroDragStart += HandleOnDataPanelDragStart;
        DataPanel.boostPage.OnHeroDragStop += HandleOnDataPanelDragStop;

        DataPanel.promotePage.OnPromoteChange += HandleOnPromoteChange;
        DataPanel.promotePage.OnPromoteActivate += HandleOnPromoteActivate;
        DataPanel.promotePage.OnHeroDragStart += HandleOnDataPanelDragStart;
        DataPanel.promotePage.OnHeroDragStop += HandleOnDataPanelDragStop;

        DataPanel.SaloonPage.OnSaloonChange += HandleOnSaloonChange;
        DataPanel.SaloonPage.OnHeroDragStart += HandleOnDataPanelDragStart;
        DataPanel.SaloonPage.OnHeroDragStop += HandleOnDataPanelDragStop;

        DataPanel.heroPage.OnSetData += HandleHeroPageSetData;
        DataPanel.mountPage.OnSetData += HandleMountPageSetData;

        TeamPage.OnTeamChange += HandleOnTeamChange;
        TeamPage.OnHeroDragStart += HandleTeamPanelDragStart;
        TeamPage.OnHeroDragStop += HandleTeamPanelDragStop;

        // Starts hidden; an Open method has to be called to show it.
        gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        SelectionPanel.OnHeroDragStop -= HandleSelectPanelDragStop;
        SelectionPanel.OnHeroDragStart -= HandleSelectPanelDragStart;
        SelectionPanel.OnOpenPanel -= HandleSelectPanelOpen;
        SelectionPanel.OnClosePanel -= HandleSelectPanelClose;

        MountPanel.OnMountDragStop -= HandleMountPanelDragStop;
        MountPanel.OnMountDragStart -= HandleMountPanelDragStart;
        MountPanel.OnClosePanel -= HandleMountPanelClose;

        DataPanel.OnEnterHero -= HandleOnEnterHero;
        DataPanel.OnEnterMount -= HandleOnEnterMount;
        DataPanel.OnEnterBoost -= HandleOnEnterBoost;
        DataPanel.OnEnterPromote -= HandleOnEnterPromote;
        DataPanel.OnEnterSaloon -= HandleOnEnterSaloon;
        DataPanel.OnOpenPanel -= HandleOnOpenDataPanel;
        DataPanel.OnClosePanel -= HandleOnCloseDataPanel;

        DataPanel.boostPage.OnBoostChange -= HandleOnBoostChange;
        DataPanel.boostPage.OnBoostActivate -= HandleOnBoostActivate;
        DataPanel.boostPage.OnHeroDragStart -= HandleOnDataPanelDragStart;
        DataPanel.boostPage.OnHeroDragStop -= HandleOnDataPanelDragStop;

        DataPanel.promotePage.OnPromoteChange -= HandleOnPromoteChange;
        DataPanel.promotePage.OnPromoteActivate -= HandleOnPromoteActivate;
        DataPanel.promotePage.OnHeroDragStart -= HandleOnDataPanelDragStart;
        DataPanel.promotePage.OnHeroDragStop -= HandleOnDataPanelDragStop;

        DataPanel.SaloonPage.OnSaloonChange -= HandleOnSaloonChange;
        DataPanel.SaloonPage.OnHeroDragStart -= HandleOnDataPanelDragStart;
        DataPanel.SaloonPage.OnHeroDragStop -= HandleOnDataPanelDragStop;

        DataPanel.heroPage.OnSetData -= HandleHeroPageSetData;
        DataPanel.mountPage.OnSetData -= HandleMountPageSetData;

        TeamPage.OnTeamChange -= HandleOnTeamChange;
        TeamPage.OnHeroDragStart -= HandleTeamPanelDragStart;
        TeamPage.OnHeroDragStop -= HandleTeamPanelDragStop;

        // GameManager may already be gone when this is destroyed, so the callback is removed only
        // while it is still initialized.
        if (BanditsSingleton<GameManager>.Initialized)
        {
            BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
        }
    }

    //  Opening/Closing Logic

    public void OpenHeroMenu()
    {
        gameObject.SetActive(true);
        Backdrop.gameObject.SetActive(true);

        Title.text = ScriptLocalization.Other.Heroes;

        // The team mount is refreshed before the mount panel is hidden, so the mount frame shown
        // beside the team page is current.
        MountPanel.RefreshTeamMount(false);
        MountPanel.ShowMenu(false);
        TeamMountFrame.gameObject.SetActive(true);

        SelectionPanel.OpenMenu();
        TeamPage.OpenMenu();

        // The hero layout uses the normal offset because the team mount frame occupies the space
        // beside the team page.
        TeamPage.transform.SetLocalX(TeamPageNormal);

        DataPanel.OpenHeroPage();
        DataPanel.heroPage.LoadInfoTab();

        // The currency panel shows the essence and copper resources while this menu is open.
        BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.EssenceID, 
                                                           BanditsSingleton<ResourceDataManager>.Instance.CopperID);
        SetTab(true);
        HeroTab.gameObject.SetActive(true);
        MountTab.gameObject.SetActive(true);

        AddBackButtonCallback();
    }

    public void OpenBoostMenu()
    {
        // Builds the full hero layout first, then overrides it: the mount frame is hidden, the
        // team page is centred, the boost page is opened and both tabs are hidden.
        OpenHeroMenu();

        TeamMountFrame.gameObject.SetActive(false);

        TeamPage.transform.SetLocalX(TeamPageCenter);

        DataPanel.OpenBoostPage();

        HeroTab.gameObject.SetActive(false);
        MountTab.gameObject.SetActive(false);

        AddBackButtonCallback();
    }

    public void OpenSaloonMenu()
    {
        gameObject.SetActive(true);
        Backdrop.gameObject.SetActive(true);

        Title.text = ScriptLocalization.BuildingNames.TheSaloon;

        MountPanel.ShowMenu(false);
        TeamMountFrame.gameObject.SetActive(false);

        // The saloon filter is set before OpenMenu so that the first list the selection panel
        // builds already uses it.
        SelectionPanel.OverrideFilter = DataPanel.SaloonPage.SaloonFilter;
        SelectionPanel.OpenMenu();
        TeamPage.OpenMenu();

        TeamPage.transform.SetLocalX(TeamPageCenter);
        TeamPage.EnableDrag(null, false, true);

        DataPanel.OpenSaloonPage();
        // Unlike the hero view, the saloon view also opens the data panel explicitly.
        DataPanel.OpenPanel();

        SetTab(true);
        HeroTab.gameObject.SetActive(false);
        MountTab.gameObject.SetActive(false);

        AddBackButtonCallback();
    }

    public void SwitchToHeroMenu()
    {
        // Acts only when leaving the mount view; from any other state this call does nothing.
        if (DataPanel.currentState == HeroDataPanel.State.Mount)
        {
            Title.text = ScriptLocalization.Other.Heroes;

            DataPanel.SwitchToHeroMenu();

            TeamPage.EnableDrag(null, true, true);
            SelectionPanel.ShowMenu(true);

            MountPanel.RefreshTeamMount(false);
            MountPanel.ShowMenu(false);

            SetTab(true);
        }
    }

    public void SwitchToMountMenu()
    {
        // An open promote page (Fusion state) or boost page is closed first. The check below then
        // skips the switch when the mount view is already showing.
        if (DataPanel.currentState == HeroDataPanel.State.Fusion)
        {
            DataPanel.ClosePromotePage();
        }
        else if (DataPanel.currentState == HeroDataPanel.State.Boost)
        {
            DataPanel.CloseBoostPage();
        }

        if (DataPanel.currentState != HeroDataPanel.State.Mount)
        {
            Title.text = ScriptLocalization.RewardNames.Mount;

            DataPanel.SwitchToMountMenu();

            TeamPage.EnableDrag(null, false, true);
            SelectionPanel.ShowMenu(false);

            MountPanel.ShowMenu(true);

            SetTab(false);
        }
    }

    /// <summary>
    /// Keeps exactly one of the two tabs selected.
    /// </summary>
    void SetTab(bool selectHero)
    {
        HeroTab.Select(selectHero);
        MountTab.Select(!selectHero);
    }

    void AddBackButtonCallback()
    {
        // When a TownUIManager exists, the back button goes through its CloseCurrentMenu;
        // otherwise this menu closes itself.
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, () =>
        {
            if (BanditsSingleton<TownUIManager>.Initialized)
            {
                BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu();
            }
            else
            {
                CloseMenu();
            }
        });
    }

    public void CloseMenu()
    {
        // Only one of the two panels is closed, and the selection panel is checked first. This
        // object is deactivated only by the handlers for those panels' OnClosePanel events, not
        // here.
        if (SelectionPanel.gameObject.activeSelf)
        {
            SelectionPanel.CloseMenu();
        }
        else if (MountPanel.gameObject.activeSelf)
        {
            MountPanel.CloseMenu();
        }

        DataPanel.CloseMenu();

        BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
        Backdrop.gameObject.SetActive(false);

        // Listeners are notified while the back-button callback is still registered; it is removed
        // on the next line.
        if (OnClose != null)
        {
            OnClose();
        }

        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }

    //  Event handling

    void HandleOnOpenDataPanel()
    {
        if (OnDataPanelOpen != null)
        {
            OnDataPanelOpen();
        }
    }

    void HandleOnCloseDataPanel()
    {

    }

    void HandleSelectPanelOpen()
    {
        if (OnOpen != null)
        {
            OnOpen();
        }
    }

    void HandleSelectPanelClose()
    {
        gameObject.SetActive(false);
    }

    void HandleMountPanelClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The data panel gets the item first. The team page is disabled only when the data panel's
    /// state is not Default, and the team mount stays disabled until the drag stops.
    /// </summary>
    void HandleSelectPanelDragStart(DragItem dragItem)
    {
        DataPanel.HandleSelectPanelDragStart(dragItem);

        if (DataPanel.currentState != HeroDataPanel.State.Default)
        {
            TeamPage.EnableCurrentPage(dragItem, false);
        }

        MountPanel.EnableTeamMount(false);
    }

    void HandleSelectPanelDragStop(DragItem dragItem)
    {
        DataPanel.HandleSelectPanelDragStop(dragItem);

        // Only hero items affect the team. If the hero still reports IsDragging after the data
        // panel has handled the drop, the item goes to TeamPage.SetTeam; otherwise the team page
        // is only refreshed.
        HeroDragItem heroDragItem = dragItem as HeroDragItem;

        if (heroDragItem != null)
        {
            if (heroDragItem.HeroData.IsDragging)
            {
                TeamPage.SetTeam(heroDragItem);
            }
            else
            {
                TeamPage.RefreshData();
            }
        }

        MountPanel.EnableTeamMount(true);
    }

    /// <summary>
    /// Unlike hero drags, a mount drag leaves the team mount enabled.
    /// </summary>
    void HandleMountPanelDragStart(DragItem dragItem)
    {
        DataPanel.HandleSelectPanelDragStart(dragItem);

        if (DataPanel.currentState != HeroDataPanel.State.Default)
        {
            TeamPage.EnableCurrentPage(dragItem, false);
        }
    }

    void HandleMountPanelDragStop(DragItem dragItem)
    {
        DataPanel.HandleSelectPanelDragStop(dragItem);

        TeamPage.RefreshData();
    }

    /// <summary>
    /// A drag from a data panel page disables the other three targets, and the stop handler below
    /// re-enables them in the same order.
    /// </summary>
    void HandleOnDataPanelDragStart(DragItem dragItem)
    {
        SelectionPanel.EnableCurrentPage(dragItem, false);
        TeamPage.EnableCurrentPage(dragItem, false);
        MountPanel.EnableTeamMount(false);
    }

    void HandleOnDataPanelDragStop(DragItem dragItem)
    {
        SelectionPanel.EnableCurrentPage(dragItem, true);
        TeamPage.EnableCurrentPage(dragItem, true);
        MountPanel.EnableTeamMount(true);
    }

    /// <summary>
    /// A drag that starts on the team page disables the selection panel and the team mount but
    /// leaves the team page itself enabled.
    /// </summary>
    void HandleTeamPanelDragStart(DragItem dragItem)
    {
        SelectionPanel.EnableCurrentPage(dragItem, false);
        DataPanel.HandleSelectPanelDragStart(dragItem);
        MountPanel.EnableTeamMount(false);
    }

    void HandleTeamPanelDragStop(DragItem dragItem)
    {
        SelectionPanel.EnableCurrentPage(dragItem, true);
        DataPanel.HandleSelectPanelDragStop(dragItem);
        MountPanel.EnableTeamMount(true);
    }

    void HandleOnEnterBoost()
    {
        SelectionPanel.RefreshHeroes(null);
        TeamPage.RefreshData();

        if (OnEnterBoost != null)
        {
            OnEnterBoost();
        }
    }

    void HandleOnEnterPromote()
    {
        // Passes the selected hero's profile to RefreshHeroes, or null when nothing is selected;
        // entering boost always passes null.
        HeroProfile profile = DataPanel.currentSelection != null ? DataPanel.currentSelection.Profile : null;

        SelectionPanel.RefreshHeroes(profile);
        TeamPage.RefreshData();

        if (OnEnterPromote != null)
        {
            OnEnterPromote();
        }

        if (PromoteTutorial != null)
        {
            PromoteTutorial.Activate("Promote");
        }
    }

    /// <summary>
    /// Clears both override filters, so both lists show heroes unfiltered until a promote change
    /// sets a filter again.
    /// </summary>
    void HandleOnEnterSaloon()
    {
        SelectionPanel.OverrideFilter = null;
        SelectionPanel.RefreshHeroes(null);

        TeamPage.OverrideFilter = null;
        TeamPage.RefreshData();
    }

    void HandleOnEnterHero()
    {
        SelectionPanel.OverrideFilter = null;

        HeroProfile profile = DataPanel.currentSelection != null ? DataPanel.currentSelection.Profile : null;
        SelectionPanel.RefreshHeroes(profile);

        TeamPage.OverrideFilter = null;
        TeamPage.RefreshData();
    }

    void HandleOnEnterMount()
    {
        MountPanel.RefreshMounts();
    }

    void HandleOnTeamChange()
    {
        SelectionPanel.RefreshHeroes(null);
    }

    void HandleOnBoostChange()
    {
        SelectionPanel.RefreshHeroes(null);
        TeamPage.RefreshData();
    }

    void HandleOnBoostActivate()
    {
        SelectionPanel.RefreshHeroes(null);
        TeamPage.RefreshData();

        if (OnBoostActivate != null)
        {
            OnBoostActivate();
        }
    }

    void HandleOnPromoteChange()
    {
        // The promote filter is applied to both the selection list and the team page, so both show
        // the same subset.
        SelectionPanel.OverrideFilter = DataPanel.promotePage.PromoteFilter;
        SelectionPanel.RefreshHeroes(null);

        TeamPage.OverrideFilter = DataPanel.promotePage.PromoteFilter;
        TeamPage.RefreshData();
    }

    void HandleOnPromoteActivate()
    {
        // The promote page is closed before the lists are refreshed, and outside listeners hear of
        // the promotion only after both lists have updated.
        DataPanel.ClosePromotePage();
        SelectionPanel.RefreshHeroes(null);
        TeamPage.RefreshData();

        if (OnPromoteActivate != null)
        {
            OnPromoteActivate();
        }
    }

    void HandleOnSaloonChange()
    {
        SelectionPanel.RefreshHeroes(null);
        TeamPage.RefreshData();
    }

    void HandleHeroPageSetData(HeroProfile profile)
    {
    }

    void HandleMountPageSetData(MountDataManager.MountData data)
    {
    }

    /// <summary>
    /// Refreshes the selection list, then the team page, then the data panel.
    /// </summary>
    public void Refresh()
    {
        SelectionPanel.RefreshHeroes(null);
        TeamPage.RefreshData();
        DataPanel.Refresh();
    }

    /// <summary>
    /// Selects a hero as though it had been dropped on the data panel. It searches team items first
    /// and selection items second, so a hero on the team resolves to its team item. If neither list
    /// holds the profile, only the first refresh takes effect.
    /// </summary>
    public void SelectHero(HeroProfile profile)
    {
        SelectionPanel.RefreshHeroes(profile);

        DragItem selection = null;

        foreach (HeroDragItem dragItem in TeamPage.teamItems)
        {
            // The casts to object force a reference comparison, so any == overload on HeroProfile
            // is bypassed.
            if ((object)dragItem.HeroData.Profile == (object)profile)
            {
                selection = dragItem;
                break;
            }
        }

        if (selection == null)
        {
            foreach (HeroDragItem dragItem in SelectionPanel.heroSelectionItems)
            {
                if ((object)dragItem.HeroData.Profile == (object)profile)
                {
                    selection = dragItem;
                    break;
                }
            }
        }

        if (selection != null)
        {
            // The found item is passed to the data panel's drop handler, then both lists refresh
            // without a preferred profile.
            DataPanel.HandleSelectPanelDragStop(selection);
            TeamPage.RefreshData();
            SelectionPanel.RefreshHeroes(null);
        }
    }
}
