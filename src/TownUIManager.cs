using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Main UI Manager for the town.  Handles opening and closing the menus in the town as well as showing/hiding the HUD.
/// </summary>
public class TownUIManager : BanditsSceneSingleton<TownUIManager>
{
	public Camera WorldCamera;
	public Camera UICamera;

	public Market MarketMenu;
	public Heroes HeroesMenu;
	public TravelingMerchant TravelingMerchantMenu;
	public TradingPost TradingPostMenu;
	public PvPMenu PvPMenu;
	public QuestLog QuestsMenu;
	public Inbox InboxMenu;
	public Inventory InventoryMenu;
	public Stables StablesMenu;

	public GameObject TownHUD;
	public GameObject MainHUDLeft;
	public GameObject MainHUDRight;
	public GameObject MainHUDBottom;
	public GameObject BarsHUD;

	public BaseButton InboxButton;
	public GameObject PvPButton;
	public GameObject LabButton;

	/// <summary>
	/// Used for item pickup effects.
	/// </summary>
	public ParticleAttracter ItemAttractor;
	/// <summary>
	/// Used for item pickup effects.
	/// </summary>
	public GameObject ItemParticle;
	/// <summary>
	/// Used for item pickup effects.
	/// </summary>
	public List<Material> ItemMaterials;
	/// <summary>
	/// Whether the item collect effect should be shown.
	/// </summary>
	public bool EnableItemCollectEffect { get; set; }

	/// <summary>
	/// Whether the big tree is flinging quest dialogues
	/// </summary>
	public bool DialogueTween { get; set; }

	private static float MainHUDLeftHidePosition = -70.00f;
	private static float MainHUDRightHidePosition = 70f;
	private static float MainHUDBottomHidePosition = -50f;
	private static float BarsHidePosition = 130f;

	private int mainHUDRequest = 0;
	private int barsHUDRequest = 0;
	private List<State> menuStates = new List<State>();
	private List<WoodPopup> currentOpenPopups = new List<WoodPopup>();

	public enum State
	{
		Market,
		Heroes,
		TravelingMerchant,
		TradingPost,
		PvP,
		Quests,
		Inbox,
		Inventory,
		Stables,
	}

	public delegate void TownUIDelegate();
	public delegate void TownUIStateDelegate(State state);

	#region Event Declarations

	/// <summary>
	/// Called when toggling the main HUD is complete.
	/// </summary>
	public event TownUIDelegate OnToggleMainHUDComplete;
	/// <summary>
	/// Called when toggling the bars HUD is complete.
	/// </summary>
	public event TownUIDelegate OnToggleBarsHUDComplete;
	/// <summary>
	/// Called when a menu (all menus except the shops) is closed.
	/// </summary>
	public event TownUIStateDelegate OnMenuClose;
	#endregion

	protected override void Init()
	{
		base.Init();

		DialogueTween = true;
	}

	void Start()
	{
		MarketMenu.CloseMenu();
		HeroesMenu.CloseMenu();
		TravelingMerchantMenu.CloseMenu();

		ItemAttractor.OnParticleArrived += HandleParticleArrived;

		//We cant do this earlier because save/load doesnt complete in time. Only needs to be init once anyway
		HeroesMenu.SelectionPanel.RefreshHeroes(null);
	}

	#region Menu Opening/Closing
	/// <summary>
	/// Opens the market menu (aka shop).
	/// </summary>
	public void OpenMarketMenu()
	{
		if (MarketMenu == null) return;

		menuStates.Add(State.Market);

		++CameraDrag.Instance.EnableInput;
		MarketMenu.OpenMenu();
	}

	/// <summary>
	/// Opens the hero menu.
	/// </summary>
	public void OpenHeroesMenu()
	{
		if (HeroesMenu == null) return;

		menuStates.Add(State.Heroes);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		HeroesMenu.OpenHeroMenu();
	}

	/// <summary>
	/// Opens the boost menu on the hero menu.
	/// </summary>
	public void OpenBoostMenu()
	{
		if (HeroesMenu == null) return;

		menuStates.Add(State.Heroes);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		HeroesMenu.OpenBoostMenu();
	}

	/// <summary>
	/// Opens the saloon menu on the hero menu in the hire page.
	/// </summary>
	public void OpenSaloonMenu()
	{
		if (HeroesMenu == null) return;

		menuStates.Add(State.Heroes);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		HeroesMenu.OpenSaloonMenu();
	}

	/// <summary>
	/// Opens the store menu.
	/// </summary>
	public void OpenStoreMenu()
	{
		if (TravelingMerchantMenu == null) return;

		menuStates.Add(State.TravelingMerchant);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		TravelingMerchantMenu.OpenMenu();
	}

	/// <summary>
	/// Opens the trading post menu.
	/// </summary>
	public void OpenTradingPostMenu()
	{
		if (TradingPostMenu == null) return;

		menuStates.Add(State.TradingPost);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		TradingPostMenu.OpenMenu();
	}

	/// <summary>
	/// Opens the PvP menu.
	/// </summary>
	public void OpenPvPMenu()
	{
		if (this.PvPMenu == null) return;

		menuStates.Add(State.PvP);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		this.PvPMenu.OpenMenu();
	}

	/// <summary>
	/// Opens the quests menu.
	/// </summary>
	public void OpenQuestsMenu()
	{
		if (QuestsMenu == null) return;

		menuStates.Add(State.Quests);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		QuestsMenu.OpenMenu();
	}

	/// <summary>
	/// Opens the inbox menu.  
	/// </summary>
	public void OpenInboxMenu()
	{
		if (InboxMenu == null) return;

		menuStates.Add(State.Inbox);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		InboxMenu.OpenMenu();
	}

	/// <summary>
	/// Opens the inventory menu.
	/// </summary>
	public void OpenInventoryMenu()
	{
		if (InventoryMenu == null) return;

		menuStates.Add(State.Inventory);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		InventoryMenu.OpenMenu();
	}

	/// <summary>
	/// Opens the stables menu.
	/// </summary>
	public void OpenStablesMenu()
	{
		if (StablesMenu == null) return;

		menuStates.Add(State.Stables);

		++CameraDrag.Instance.EnableInput;
		ToggleTownHUD(false);
		StablesMenu.OpenMenu();
	}

	/// <summary>
	/// Closes the current menu.
	/// </summary>
	public void CloseCurrentMenu()
	{
		if (menuStates.Count == 0) return;

		State currentState = menuStates[menuStates.Count - 1];

		menuStates.RemoveAt(menuStates.Count - 1);

		switch (currentState)
		{
			case State.Market:
				--CameraDrag.Instance.EnableInput;
				MarketMenu.CloseMenu(); 
				break;

			case State.Heroes: 
				--CameraDrag.Instance.EnableInput;
				HeroesMenu.CloseMenu(); 
				break;

			case State.TravelingMerchant: 
				--CameraDrag.Instance.EnableInput;
				TravelingMerchantMenu.CloseMenu(); 
				break;

			case State.PvP: 
				--CameraDrag.Instance.EnableInput;
				this.PvPMenu.CloseMenu(); 
				break;

			case State.TradingPost:
				--CameraDrag.Instance.EnableInput;
				TradingPostMenu.CloseMenu(); 
				break;

			case State.Quests: 
				--CameraDrag.Instance.EnableInput;
				QuestsMenu.CloseMenu(); 
				break;

			case State.Inbox: 
				--CameraDrag.Instance.EnableInput;
				InboxMenu.CloseMenu(); 
				break;

			case State.Inventory: 
				--CameraDrag.Instance.EnableInput;
				InventoryMenu.CloseMenu(); 
				break;

			case State.Stables: 
				--CameraDrag.Instance.EnableInput;
				StablesMenu.CloseMenu(); 
				break;
		}

		if (OnMenuClose != null)
			OnMenuClose(currentState);

		if (menuStates.Count == 0)
			ToggleTownHUD(true);
	}

	/// <summary>
	/// Opens the Gold menu on the Market.
	/// </summary>
	public void OpenGoldMenu()
	{
		CloseCurrentMenu();
		OpenMarketMenu();
		MarketMenu.OpenResourcesPage();
	}

	/// <summary>
	/// Opens the Resources menu on the Market.
	/// </summary>
	public void OpenResourcesMenu()
	{
		CloseCurrentMenu();
		OpenMarketMenu();
		MarketMenu.OpenResourcesPage();
	}

	/// <summary>
	/// Opens the CopperMines menu on the Market.
	/// </summary>
	public void OpenResourcesMenuCopper()
	{
		CloseCurrentMenu();
		OpenMarketMenu();
		MarketMenu.OpenResourcesPage();
		MarketMenu.MoveToResource(ResourceDataManager.Instance.CopperID);
	}

	/// <summary>
	/// Opens the StaminaCapsules menu on the Market.
	/// </summary>
	public void OpenResourcesMenuStamina()
	{
		CloseCurrentMenu();
		OpenMarketMenu();
		MarketMenu.OpenResourcesPage();
		MarketMenu.MoveToResource(ResourceDataManager.Instance.StaminaID);
	}

	/// <summary>
	/// Opens the hire menu on the Market.
	/// </summary>
	public void OpenHireMenu()
	{
		CloseCurrentMenu();
		OpenMarketMenu();
		MarketMenu.OpenHeroesPage();
	}

	/// <summary>
	/// Opens the boost menu for a specific hero.
	/// </summary>
	/// <param name="heroProfile">The hero to view the boosts for.</param>
	public void OpenBoostMenu(HeroProfile heroProfile)
	{
		CloseCurrentMenu();
		OpenBoostMenu();
	}

	private void OpenNewsPopup()
	{
		//Delegate this to the NewsPopup class
		NewsPopup.Instance.OpenPopup();
	}
	#endregion

	#region HUD Events

	/// <summary>
	/// Notify the manager that a popup was shown.
	/// </summary>
	/// <param name="woodPopup">The popup that was shown.</param>
	public void PopupOpened(WoodPopup woodPopup)
	{
		if (currentOpenPopups.Count == 0)
			HideHUD();

		currentOpenPopups.Add(woodPopup);
	}

	/// <summary>
	/// Notify the manager that a popup was hidden.
	/// </summary>
	/// <param name="woodPopup">The popup that was hidden.</param>
	public void PopupClosed(WoodPopup woodPopup)
	{
		currentOpenPopups.Remove(woodPopup);

		if (currentOpenPopups.Count == 0)
			ShowHUD();
	}

	/// <summary>
	/// Closes all currently visible popups.
	/// </summary>
	public void CloseAllPopups()
	{
		List<WoodPopup> wpc = new List<WoodPopup>(currentOpenPopups);
		
		foreach (WoodPopup wp in wpc)
		{
			wp.ClosePopup();
		}
	}

	/// <summary>
	/// Shows HUD.
	/// </summary>
	public void ShowHUD(float tweenTime = 0.5f)
	{
		ShowMainHUD(tweenTime);
		ShowBarsHUD(tweenTime);
	}

	/// <summary>
	/// Shows the main HUD.
	/// </summary>
	public void ShowMainHUD(float tweenTime = 0.5f)
	{
		if (mainHUDRequest == -1)
		{
			HOTween.Kill(MainHUDLeft.transform);
			HOTween.Kill(MainHUDRight.transform);
			HOTween.Kill(MainHUDBottom.transform);

			if (tweenTime == 0f)
			{
				MainHUDLeft.transform.localPosition = new Vector3(0f, MainHUDLeft.transform.localPosition.y, MainHUDLeft.transform.localPosition.z);
				MainHUDRight.transform.localPosition = new Vector3(0f, MainHUDRight.transform.localPosition.y, MainHUDRight.transform.localPosition.z);
				MainHUDBottom.transform.localPosition = new Vector3(MainHUDBottom.transform.localPosition.x, 0f, MainHUDBottom.transform.localPosition.z);

				OnShowMainHUDComplete();
			}
			else
			{
				HOTween.To(MainHUDLeft.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(0f, MainHUDLeft.transform.localPosition.y, MainHUDLeft.transform.localPosition.z))
						.OnComplete(OnShowMainHUDComplete));
				HOTween.To(MainHUDRight.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(0f, MainHUDRight.transform.localPosition.y, MainHUDRight.transform.localPosition.z)));
				HOTween.To(MainHUDBottom.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(MainHUDBottom.transform.localPosition.x, 0f, MainHUDBottom.transform.localPosition.z)));
			}
		}
		++mainHUDRequest;
	}

	/// <summary>
	/// Shows bars hud.
	/// </summary>
	public void ShowBarsHUD(float tweenTime = 0.5f)
	{
		if (barsHUDRequest == -1)
		{
			HOTween.Kill(BarsHUD.transform);

			if (tweenTime == 0f)
			{
				BarsHUD.transform.localPosition = new Vector3(BarsHUD.transform.localPosition.x, 0f, BarsHUD.transform.localPosition.z);

				OnShowBarsHUDComplete();
			}
			else
			{
				HOTween.To(BarsHUD.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(BarsHUD.transform.localPosition.x, 0f, BarsHUD.transform.localPosition.z))
						.OnComplete(OnShowBarsHUDComplete));
			}
		}
		++barsHUDRequest;
	}

	/// <summary>
	/// Hides the HUD.
	/// </summary>
	public void HideHUD(float tweenTime = 0.5f)
	{
		HideMainHUD(tweenTime);
		HideBarsHUD(tweenTime);
	}

	/// <summary>
	/// Hides the main HUD.
	/// </summary>
	public void HideMainHUD(float tweenTime = 0.5f)
	{
		if (mainHUDRequest == 0)
		{
			GeneralUtils.ToggleCollider(MainHUDLeft.gameObject, false);
			GeneralUtils.ToggleCollider(MainHUDRight.gameObject, false);
			GeneralUtils.ToggleCollider(MainHUDBottom.gameObject, false);

			HOTween.Kill(MainHUDLeft.transform);
			HOTween.Kill(MainHUDRight.transform);
			HOTween.Kill(MainHUDBottom.transform);

			if (tweenTime == 0f)
			{
				MainHUDLeft.transform.localPosition = new Vector3(MainHUDLeftHidePosition, MainHUDLeft.transform.localPosition.y, MainHUDLeft.transform.localPosition.z);
				MainHUDRight.transform.localPosition = new Vector3(MainHUDRightHidePosition, MainHUDRight.transform.localPosition.y, MainHUDRight.transform.localPosition.z);
				MainHUDBottom.transform.localPosition = new Vector3(MainHUDBottom.transform.localPosition.x, MainHUDBottomHidePosition, MainHUDBottom.transform.localPosition.z);

				InvokeOnToggleMainHUDComplete();
			}
			else
			{
				HOTween.To(MainHUDLeft.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(MainHUDLeftHidePosition, MainHUDLeft.transform.localPosition.y, MainHUDLeft.transform.localPosition.z))
						.OnComplete(InvokeOnToggleMainHUDComplete));
				HOTween.To(MainHUDRight.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(MainHUDRightHidePosition, MainHUDRight.transform.localPosition.y, MainHUDRight.transform.localPosition.z)));
				HOTween.To(MainHUDBottom.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(MainHUDBottom.transform.localPosition.x, MainHUDBottomHidePosition, MainHUDBottom.transform.localPosition.z)));
			}
		}
		--mainHUDRequest;
	}

	/// <summary>
	/// Hides the bars HUD.
	/// </summary>
	public void HideBarsHUD(float tweenTime = 0.5f)
	{
		if (barsHUDRequest == 0)
		{
			GeneralUtils.ToggleCollider(BarsHUD.gameObject, false);

			HOTween.Kill(BarsHUD.transform);

			if (tweenTime == 0f)
			{
				BarsHUD.transform.localPosition = new Vector3(BarsHUD.transform.localPosition.x, BarsHidePosition, BarsHUD.transform.localPosition.z);

				InvokeOnToggleBarsHUDComplete();
			}
			else
			{
				HOTween.To(BarsHUD.transform, tweenTime, new TweenParms()
						.AutoKill(true)
						.Prop("localPosition", new Vector3(BarsHUD.transform.localPosition.x, BarsHidePosition, BarsHUD.transform.localPosition.z))
						.OnComplete(InvokeOnToggleBarsHUDComplete));
			}
		}
		--barsHUDRequest;
	}

	/// <summary>
	/// Adds a item collect effect at a particular point in the world.
	/// </summary>
	/// <param name="worldPosition">World position.</param>
	/// <param name="itemID">The item.</param>
	public void AddItemCollectEffect(Vector3 worldPosition, int itemID)
	{
		if (EnableItemCollectEffect)
		{
			if (CameraDrag.Initialized)
				++CameraDrag.Instance.EnableInput;

			Vector3 sPoint = WorldCamera.GetComponent<Camera>().WorldToScreenPoint(worldPosition);

			Vector3 wPoint = UICamera.GetComponent<Camera>().ScreenToWorldPoint(sPoint);

			GameObject goldIconParticle = (GameObject)Instantiate(ItemParticle);
			goldIconParticle.transform.position = wPoint;

			ParticleSystem particleSystem = goldIconParticle.GetComponent<ParticleSystem>();

			particleSystem.GetComponent<Renderer>().material = ItemMaterials[itemID-1];

			particleSystem.Play();

			ItemAttractor.AddSystem(particleSystem);
		}
	}

	private void HandleParticleArrived(ParticleSystem particleSystem)
	{
		if (CameraDrag.Initialized)
			--CameraDrag.Instance.EnableInput;

		BanditsUtils.Blurp(ItemAttractor.transform, 0.25f, 1.15f, new SequenceParms().Loops(1).AutoKill(true));
	}

	private void OnShowMainHUDComplete()
	{
		GeneralUtils.ToggleCollider(MainHUDLeft.gameObject, true);
		GeneralUtils.ToggleCollider(MainHUDRight.gameObject, true);
		GeneralUtils.ToggleCollider(MainHUDBottom.gameObject, true);

		InvokeOnToggleMainHUDComplete();
	}

	private void OnShowBarsHUDComplete()
	{
		GeneralUtils.ToggleCollider(BarsHUD.gameObject, true);

		InvokeOnToggleBarsHUDComplete();
	}

	/// <summary>
	/// Safely call OnToggleMainHUDComplete.
	/// </summary>
	private void InvokeOnToggleMainHUDComplete()
	{
		if (OnToggleMainHUDComplete != null)
			OnToggleMainHUDComplete();
	}

	/// <summary>
	/// Safely call OnToggleBarsHUDComplete.
	/// </summary>
	private void InvokeOnToggleBarsHUDComplete()
	{
		if (OnToggleBarsHUDComplete != null)
			OnToggleBarsHUDComplete();
	}
	#endregion

	#region Button Events
	private void ToggleTownHUD(bool toggle)
	{
		this.TownHUD.SetActive(toggle);
	}
	#endregion

	private void HandleCampaignClick()
	{
		//Remove notification
		PlayerManager.Instance.RemoveNotificationIcon("Campaign");
		SceneManager.Instance.TransitionToScene("MapScene", false);
	}

	private void CloseHeroesMenu()
	{
		CloseCurrentMenu();
	}

	private void HandleKongregateClick()
	{
		KongregateAPI.GetAPI().Mobile.OpenKongregateWindow();
	}

}
