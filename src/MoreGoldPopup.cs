/*
 * Shown when the player lacks gold. In town it points to the market. Elsewhere it offers the
 * permanent in-app gold product picked by OpenPopup's scan, and buys it through the purchase
 * manager or, when the debug profile turns in-app purchases off, delivers it directly. Both routes
 * hand the result to HandlePurchaseComplete, which closes the popup and hides the waiting menu. A
 * gold currency panel is shown on open and hidden on close.
 */
using UnityEngine;

public class MoreGoldPopup : WoodPopupSingleton<MoreGoldPopup>
{
	// Components
	public TMPro.TextMeshPro Description;
	public BaseButton MarketButton;
	public BaseButton PurchaseButton;
	public IconAlignment PurchaseAmount;

	private MarketDataManager.BanditsProduct purchaseProduct;

	#region Behaviours

	protected override void Init()
	{
		base.Init();

		if( this.WoodPopup != null )
		{
			// Paired with the removals in OnDestroy so these handlers do not outlive this object.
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

	public void OpenPopup( int goldRequired )
	{
		// Both buttons start hidden so that only the one for the current context ends up visible.
		MarketButton.gameObject.SetActive( false );
		PurchaseButton.gameObject.SetActive( false );

		if( BanditsSingleton<TownUIManager>.Initialized )
		{
			MarketButton.gameObject.SetActive( true );
			Description.text = I2.Loc.ScriptLocalization.Get( "Popups/NotEnoughGoldTown" );
		}
		else
		{
			PurchaseButton.gameObject.SetActive( true );

			var currentMostValuable = 0;
			
			// Keeps the largest gold product seen so far and stops at the first one whose gold
			// covers goldRequired. With products of 100, 500 and 1000 in that order and 400
			// required, it keeps 100, then 500, and stops at 500. If no product covers the amount,
			// the largest overall is kept.
			for( var i = 0; i < BanditsSingleton<MarketDataManager>.Instance.InAppProducts.Count; i++ )
			{
				var product = BanditsSingleton<MarketDataManager>.Instance.InAppProducts[ i ];
				
				if( product.Type == MarketDataManager.Type.InAppPurchase &&
				   product.Activation == MarketDataManager.Activation.Permanent &&
				   product.Rewards.Count > 0 && product.Rewards[ 0 ].Name.Equals( "Gold" ))
				{
					var goldAmount = product.Rewards[ 0 ].RawQuantity;
					
					if( currentMostValuable < goldAmount )
					{
						purchaseProduct = product;
						currentMostValuable = goldAmount;
					}
					if( goldAmount >= goldRequired )
					{
						break;
					}
				}
			}

			Description.text = I2.Loc.ScriptLocalization.Get( "Popups/NotEnoughGold" ).ParseStringParam( "amount", goldRequired.ToString() );

			// Fill in price
			PurchaseAmount.Icon.transform.localScale = Vector3.zero;
			PurchaseAmount.SetData( "iconKred", purchaseProduct.ProductPrice );
		}

		OpenWoodPopup();
	}

	private void HandleOpen()
	{
		BanditsSingleton<CurrencyPanel>.Instance.ShowPanel( BanditsSingleton<ResourceDataManager>.Instance.GoldID );
	}

	private void HandleClose()
	{
		BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
	}

	protected virtual void HandleButtonClicked()
	{
		if( BanditsSingleton<TownUIManager>.Initialized )
		{
			BanditsSingleton<TownUIManager>.Instance.OpenGoldMenu();
			BanditsSingleton<TownUIManager>.Instance.CloseAllPopups();
		}
		else
		{
			BanditsSingleton<PurchaseWaiting>.Instance.ShowMenu();
			
			// With in-app purchases off, the content is granted at once and the success path runs
			// as if the store had answered.
			if( !BanditsSingleton<DebugProfile>.Instance.UseInAppPurchases )
			{
				purchaseProduct.DeliverContent();
				HandlePurchaseComplete( PurchaseManager.PendingPurchase.PurchaseState.Success );
			}
			// Attempt purchase
			else
			{
				BanditsSingleton<PurchaseManager>.Instance.AttemptPurchaseProduct( purchaseProduct.Product, "MoreGoldPopup", HandlePurchaseComplete );
			}
		}
	}

	private void HandlePurchaseComplete( PurchaseManager.PendingPurchase.PurchaseState purchaseState )
	{
		switch( purchaseState )
		{
		case PurchaseManager.PendingPurchase.PurchaseState.Success:
			// Play spend audio
			S13Audio.AudioManager.Instance.PlayAudio( "ui_resource_gold_spend" );

			break;
		case PurchaseManager.PendingPurchase.PurchaseState.FailedToVerify:
		case PurchaseManager.PendingPurchase.PurchaseState.FailedToUse:
			// Show purchase failed message
			BanditsSingleton<PurchaseErrorPopup>.Instance.OpenPopup();
			break;
		}

		// Close purchase popup too
		CloseWoodPopup();

		// Hide waiting popup
		BanditsSingleton<PurchaseWaiting>.Instance.HideMenu();
	}

	#endregion
}
