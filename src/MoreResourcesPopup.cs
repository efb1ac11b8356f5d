/*
 * Offers to buy a missing resource or item with gold. One of the two SetData overloads stores the
 * target, its amount and its gold cost, picks the spend type and calls Refresh, which sets the
 * icon, title, description and which button shows. The spend button's handlers are attached only
 * while the popup is open. A successful spend grants the amount, saves, sends the transaction and
 * raises OnSpendSuccess.
 */
using UnityEngine;

public class MoreResourcesPopup : WoodPopupSingleton<MoreResourcesPopup>
{
	#region Properties

	/// <summary>
	/// Has no default handler, so it is null-checked before being raised.
	/// </summary>
	public event MoreResourcesPopupDelegate OnSpendSuccess;

	#endregion
	#region Components

	// UI
	public TMPro.TextMeshPro Description;
	public tk2dSprite Icon;
	public ResourcesSpendButton SpendButton;
	public BaseButton OKButton;

	#endregion

	#region Delegates

	public delegate void MoreResourcesPopupDelegate();

	#endregion

	#region Fields

	private ResourceDataManager.ResourceData resourceData;
	private ItemDataManager.ItemData itemData;

	private int currentCost;
	private int currentResource;
	private ResourcesSpendButton.SpendType spendType;

	#endregion

	#region UI Messages

	protected override void Init()
	{
		base.Init();

		if( this.WoodPopup != null )
		{
			this.WoodPopup.OnOpen += HandleOpen;
			this.WoodPopup.OnClose += HandleClose;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if( this.WoodPopup != null )
		{
			this.WoodPopup.OnOpen -= HandleOpen;
			this.WoodPopup.OnClose -= HandleClose;
		}
	}

	#endregion

	#region Behaviors

	public void SetData( ResourceDataManager.ResourceData resourceData, int resourceAmount )
	{
		this.resourceData = resourceData;
		// Only one of resourceData and itemData is set at a time; spendType tells Refresh, the
		// click handler and the open and close handlers which one to read.
		this.itemData = null;
		currentResource = resourceAmount;
		// The gold cost is computed once here from the full amount, and Refresh later shows it on
		// the spend button.
		currentCost = BanditsSingleton<ResourceDataManager>.Instance.ResourceToGoldConversion( resourceData, currentResource );
		spendType = ResourcesSpendButton.SpendType.Resource;

		Refresh();
	}

	public void SetData( ItemDataManager.ItemData itemData, int itemAmount )
	{
		this.resourceData = null;
		this.itemData = itemData;
		currentResource = itemAmount;
		currentCost = BanditsSingleton<ItemDataManager>.Instance.ItemToGoldConversion( itemData, currentResource );
		spendType = ResourcesSpendButton.SpendType.Item;

		Refresh();
	}

	private void Refresh()
	{
		var resourceName = string.Empty;

		switch( spendType )
		{
		case ResourcesSpendButton.SpendType.Resource:
			resourceName = resourceData.LocalizedName;
			resourceData.SetIcon( Icon, BanditsUtils.IconType.Large );
			break;
		case ResourcesSpendButton.SpendType.Item:
			resourceName = itemData.LocalizedName;
			itemData.SetIcon( Icon, BanditsUtils.IconType.Large );
			break;
		}

		// Hero items get the missing-title text; everything else uses the basic title.
		if( spendType == ResourcesSpendButton.SpendType.Item && itemData.Type == ItemDataManager.Type.Hero )
		{
			woodPopup.HeaderText.text = I2.Loc.ScriptLocalization.Get( "Popups/NotEnoughMissingTitle" ).ParseStringParam( "name", resourceName );
		}
		else
		{
			woodPopup.HeaderText.text = I2.Loc.ScriptLocalization.Get( "Popups/NotEnoughBasicTitle" ).ParseStringParam( "name", resourceName );
		}

		// There are three outcomes. Gold itself cannot be bought with gold, so only OK shows, the
		// description is empty and a warning is logged. Hero items show OK with a gem message.
		// Anything else shows the spend button priced at currentCost.
		if( spendType == ResourcesSpendButton.SpendType.Resource && resourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.GoldID )
		{
			// Resource or currency is gold, so hide spend button and show OK
			OKButton.gameObject.SetActive( true );
			SpendButton.gameObject.SetActive( false );
			
			Description.text = string.Empty;
			
			DisableLogging.Logger.LogWarning( "MoreResourcesPopup::Refresh(void): MoreResourcePopup does not support Gold resource." );
		}
		else if( spendType == ResourcesSpendButton.SpendType.Item && itemData.Type == ItemDataManager.Type.Hero )
		{
			OKButton.gameObject.SetActive( true );
			SpendButton.gameObject.SetActive( false );

			Description.text = I2.Loc.ScriptLocalization.Get( "Popups/NotEnoughGemDescription" ).ParseStringParam( "name", resourceName );
		}
		else
		{
			OKButton.gameObject.SetActive( false );
			SpendButton.gameObject.SetActive( true );
			
			var formattedString = I2.Loc.ScriptLocalization.Get( "Popups/NotEnoughBasicDescription" ).ParseStringParam( "amount", currentResource.ToString() );
			formattedString = formattedString.ParseStringParam( "name", resourceName );

			Description.text = formattedString;
			
			SpendButton.SetData( BanditsSingleton<ResourceDataManager>.Instance.FindResource( BanditsSingleton<ResourceDataManager>.Instance.GoldID ), currentCost );
		}
	}

	#endregion

	#region UI Messages

	private void FinishClickSuccess( PlayerManager.TransactionRecord transactionRecord )
	{
		switch( spendType )
		{
		case ResourcesSpendButton.SpendType.Resource:
			transactionRecord.SetData( "Purchase Resource", "More Resources Popup", PlayerManager.TransactionRecord.AcquireType.Bought );
			// Grants exactly the amount given to SetData, recorded on the transaction passed in by
			// the spend button.
			BanditsSingleton<PlayerManager>.Instance.AddResource( resourceData.ID, currentResource, transactionRecord, "Resources Purchase", OverflowType.Inbox );
			break;
		case ResourcesSpendButton.SpendType.Item:
			transactionRecord.SetData( "Purchase Item", "More Resources Popup", PlayerManager.TransactionRecord.AcquireType.Bought );
			BanditsSingleton<PlayerManager>.Instance.AddItem( itemData.ID, currentResource, transactionRecord, "Item Purchase", OverflowType.Inbox, true );
			break;
		}
		// Saving follows the grant and comes before the record is sent; subscribers run before the
		// popup is closed.
		BanditsSingleton<PlayerManager>.Instance.Save();
		
		transactionRecord.Send( true );

		if( OnSpendSuccess != null )
		{
			OnSpendSuccess();
		}
		
		CloseWoodPopup();
	}

	private void FinishClickFail()
	{
		if( BanditsSingleton<TownUIManager>.Initialized )
		{
			BanditsSingleton<TownUIManager>.Instance.CloseAllPopups();
		}
	}

	private void HandleOpen()
	{
		// Subscribing on open and unsubscribing on close means spend results reach this popup only
		// while it is showing.
		SpendButton.OnClickSuccess += FinishClickSuccess;
		SpendButton.OnClickFail += FinishClickFail;
		if( spendType == ResourcesSpendButton.SpendType.Resource )
		{
			// The currency panel shows the resource next to gold only for resources, not for
			// items.
			BanditsSingleton<CurrencyPanel>.Instance.ShowPanel( resourceData.ID, BanditsSingleton<ResourceDataManager>.Instance.GoldID );
		}
	}

	private void HandleClose()
	{
		SpendButton.OnClickSuccess -= FinishClickSuccess;
		SpendButton.OnClickFail -= FinishClickFail;
		if( spendType == ResourcesSpendButton.SpendType.Resource )
		{
			BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
		}

		// Drops every subscriber, so a callback added for one opening is not raised on a later
		// one.
		OnSpendSuccess = null;
	}

	#endregion
}
