/*
 * Sells one equipment item at a time for copper. OpenMenu shows the menu, hooks the drag events
 * and slides the inventory and forge panels in. Dragging an item to the forge removes it from the
 * player's equipment and shows its reward; dragging it back, or dropping it anywhere but its
 * sibling, returns it. ActivateForge pays the reward unless copper would exceed capacity.
 * CloseMenu unhooks the events, slides the panels out and gives back any item left on the forge,
 * and the object deactivates only when the forge tween finishes.
 */
using UnityEngine;
using Holoville.HOTween;

public class TradingPost : BanditsBehaviour
{
	public tk2dSprite backdrop;

	public GameObject InventoryPanel;
	public ScreenRelativePosition InventoryAnchor;
	public EquipmentInventory EquipmentInventory;

	public GameObject ForgePanel;
	public ScreenRelativePosition ForgeAnchor;
	public TMPro.TextMeshPro EquipmentName;
	public TMPro.TextMeshPro EquipmentReward;
	public EquipmentDragItem EquipmentItem;
	public DragBase EquipmentBase;
	public BaseButton ForgeButton;
	/// <summary>
	/// Off-screen x positions the panels slide to on close. The open positions come from the
	/// anchors.
	/// </summary>
	private const float InventoryHidePosition = 178f;
	private const float ForgeHidePosition = -183f;

	/// <summary>
	/// Item currently on the forge. It has already been removed from the player's equipment, so
	/// clearing it either adds it back or, in ActivateForge, completes the sale.
	/// </summary>
	private EquipmentProfile SelectedEquipment;
	private int Reward;

	/// <summary>
	/// Zeroes local x and y while keeping z, and starts inactive until OpenMenu.
	/// </summary>
	private void Awake()
	{
		gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0, gameObject.transform.localPosition.z);
		gameObject.SetActive(false);
	}

	public void OpenMenu()
	{
		gameObject.SetActive(true);
		backdrop.gameObject.SetActive(true);

		// These subscriptions are paired with the unsubscriptions in CloseMenu.
		EquipmentItem.OnDragStop += HandleForgeDragStop;
		EquipmentInventory.OnDragTransfer += HandleTransferToForge;
		EquipmentItem.OnDragTransfer += HandleTransferToInventory;

		BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.CopperID, 0);

		// Kill stops any running tween on the panel first, so opening during a close animation
		// does not leave two tweens moving it.
		HOTween.Kill(InventoryPanel.transform);
		HOTween.To(InventoryPanel.transform, 0.35f, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(InventoryAnchor.Position.x, InventoryPanel.transform.localPosition.y, InventoryPanel.transform.localPosition.z)));

		HOTween.Kill(ForgePanel.transform);
		HOTween.To(ForgePanel.transform, 0.35f, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(ForgeAnchor.Position.x, ForgePanel.transform.localPosition.y, ForgePanel.transform.localPosition.z)));

		EquipmentInventory.SetData(null, true);
		EquipmentInventory.ShowRings();

		// Starts with an empty forge: reward 0, no name and the forge button disabled.
		SetForgePanel(null);
	}

	public void CloseMenu()
	{
		backdrop.gameObject.SetActive(false);

		EquipmentItem.OnDragStop -= HandleForgeDragStop;
		EquipmentInventory.OnDragTransfer -= HandleTransferToForge;
		EquipmentItem.OnDragTransfer -= HandleTransferToInventory;
			
		BanditsSingleton<CurrencyPanel>.Instance.HidePanel();

		HOTween.Kill(InventoryPanel.transform);
		HOTween.To(InventoryPanel.transform, 0.35f, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(InventoryHidePosition, InventoryPanel.transform.localPosition.y, InventoryPanel.transform.localPosition.z)));

		HOTween.Kill(ForgePanel.transform);
		// Only the forge tween deactivates the object, once its 0.35-second slide completes.
		HOTween.To(ForgePanel.transform, 0.35f, new TweenParms().AutoKill(true).Prop("localPosition", new Vector3(ForgeHidePosition, ForgePanel.transform.localPosition.y, ForgePanel.transform.localPosition.z)).OnComplete(ForgePanelCloseComplete));
		
		// An item still on the forge goes back to the player, so closing never loses it.
		if (SelectedEquipment != null)
		{
			BanditsSingleton<PlayerManager>.Instance.AddEquipment(SelectedEquipment);
			SelectedEquipment = null;
		}
	}

	private void ForgePanelCloseComplete()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Both branches refresh the drag item. Only a non-null profile evaluates the TradingPost
	/// equation, using the item's template level and rarity cast to int.
	/// </summary>
	private void SetForgePanel(EquipmentProfile profile)
	{
		SelectedEquipment = profile;

		if (SelectedEquipment == null)
		{
			Reward = 0;
			EquipmentReward.SetText("{0}", Reward);
			EquipmentName.text = string.Empty;
			EquipmentItem.SetData(SelectedEquipment, null, -1);
			EquipmentItem.Reset();
			ForgeButton.Enabled = false;
		}
		else
		{
			EquipmentDataManager.EquipmentItemData data = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(SelectedEquipment.EquID);
			EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("TradingPost");
			parser.SetParam("level", data.Template.Level);
			parser.SetParam("rarity", (int)data.Template.Rarity);
			Reward = (int)parser.Evaluate();

			EquipmentReward.SetText("{0}", Reward);
			EquipmentName.text = data.LocalizedName;
			EquipmentItem.SetData(SelectedEquipment, null, -1);
			EquipmentItem.Reset();
			ForgeButton.Enabled = true;
		}
	}

	private void HandleForgeDragStop(DragItem dragItem)
	{
		// A drop anywhere other than the item's sibling is treated as returning it to the
		// inventory.
		if (dragItem.Collision != dragItem.Sibling)
		{
			HandleTransferToInventory(dragItem, null);
		}
	}

	/// <summary>
	/// A drag onto itself is ignored. Any item already on the forge goes back to the player before
	/// the new one is shown. The new one is then removed from the player's equipment and the
	/// inventory page is refreshed.
	/// </summary>
	private void HandleTransferToForge(DragItem dragFrom, DragItem dragTo)
	{
		if (dragFrom == dragTo)
		{
			return;
		}

		EquipmentDragItem from = dragFrom as EquipmentDragItem;
		EquipmentDragItem to = dragTo as EquipmentDragItem;

		if (SelectedEquipment != null)
		{
			BanditsSingleton<PlayerManager>.Instance.AddEquipment(SelectedEquipment);
			SelectedEquipment = null;
		}
		SetForgePanel(from.EquipmentData.Profile);
	
		BanditsSingleton<PlayerManager>.Instance.RemoveEquipment(from.EquipmentData.Profile);
		
		EquipmentInventory.PageRefresh();
	}

	/// <summary>
	/// With an item on the forge, gives it back, clears the forge and refreshes the inventory page.
	/// With an empty forge, nothing happens.
	/// </summary>
	private void HandleTransferToInventory(DragItem dragFrom, DragItem dragTo)
	{
		if (dragFrom == dragTo)
		{
			return;
		}

		if (SelectedEquipment != null)
		{
			BanditsSingleton<PlayerManager>.Instance.AddEquipment(SelectedEquipment);
			SetForgePanel(null);

			EquipmentInventory.PageRefresh();
		}
	}

	public void ActivateForge()
	{
		if (SelectedEquipment != null)
		{
			ResourceDataManager.ResourceData resourceData = BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.CopperID);
			// For example, 950 copper plus an 80 reward against a capacity of 1000 gives 1030, so
			// the storage popup opens and nothing is sold.
			if (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.CopperID) + Reward > resourceData.Capacity)
			{
				BanditsSingleton<NotEnoughStoragePopup>.Instance.SetData(resourceData);
				BanditsSingleton<NotEnoughStoragePopup>.Instance.OpenWoodPopup();
				return;
			}
			else
			{
				PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Sell Item", "Trading Post", PlayerManager.TransactionRecord.AcquireType.Earned, true);
				BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.CopperID, Reward, record, I2.Loc.ScriptLocalization.BuildingNames.TradingPost, OverflowType.Inbox);
				BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("SellItem", 1);
				BanditsSingleton<PlayerManager>.Instance.Save();
				// The item was already removed from the player on transfer, so clearing the forge
				// without AddEquipment completes the sale.
				SetForgePanel(null);
			}
		}
	}
}
