/*
 * Collects the materials the player is short of and prices the shortfall in gold. Callers add each
 * material with AddMaterial, which builds up the cost shown on the spend button. On a successful
 * spend, every collected material is granted, player data is saved, the transaction is sent and
 * the list is reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoreMaterialsPopup : WoodPopupSingleton<MoreMaterialsPopup>
{
	#region Components

	public ResourcesSpendButton SpendButton;

	#endregion
	#region Internal Types

	private class RequiredMaterial
	{
		public RequiredMaterial( ItemDataManager.ItemData itemData, int amount )
		{
			ItemData = itemData;
			Amount = amount;
		}

		public ItemDataManager.ItemData ItemData { get; private set; }
		public int Amount { get; private set; }
	}

	#endregion

	#region Fields

	private int currentCost;
	private List< RequiredMaterial > requiredMaterials = new List< RequiredMaterial >();

	#endregion

	#region UI Messages

	protected override void Init()
	{
		base.Init();
		
		// The spend button's handlers stay attached for the object's lifetime and are removed in
		// OnDestroy.
		SpendButton.OnClickSuccess += FinishClickSuccess;
		SpendButton.OnClickFail += FinishClickFail;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		SpendButton.OnClickSuccess -= FinishClickSuccess;
		SpendButton.OnClickFail -= FinishClickFail;
	}

	#endregion

	#region Behaviours

	public void AddMaterial( ItemDataManager.ItemData itemData, int itemAmount )
	{
		// Only the shortfall is bought: needing 10 logs while owning 4 gives 6, and owning enough
		// gives zero or less, so nothing is added.
		var difference = itemAmount - BanditsSingleton<PlayerManager>.Instance.FindItemQuantity( itemData.ID );

		if( difference > 0 )
		{
			var itemPrice = 0;

			// Prices come from three config tiers chosen by item name; any other item returns
			// without changing the cost or the list.
			if( itemData.Name.Equals( "Log" ) || itemData.Name.Equals( "Cobblestone" ) || itemData.Name.Equals( "Nail" ) )
			{
				itemPrice = int.Parse( BanditsSingleton<GeneralDataManager>.Instance.FindValue( "MaterialCostTier1" ) );
			}
			else if( itemData.Name.Equals( "Plank" ) || itemData.Name.Equals( "Brick" ) || itemData.Name.Equals( "Bolt" ) )
			{
				itemPrice = int.Parse( BanditsSingleton<GeneralDataManager>.Instance.FindValue( "MaterialCostTier2" ) );
			}
			else if( itemData.Name.Equals( "Beam" ) || itemData.Name.Equals( "Cinderblock" ) || itemData.Name.Equals( "Plate" ) )
			{
				itemPrice = int.Parse( BanditsSingleton<GeneralDataManager>.Instance.FindValue( "MaterialCostTier3" ) );
			}
			else
			{
				return;
			}

			// The cost adds up across calls, so with a tier price of 5 the 6 missing logs add 30;
			// adding the same item twice counts it twice.
			currentCost += itemPrice * difference;
			SpendButton.SetData( BanditsSingleton<ResourceDataManager>.Instance.FindResource( BanditsSingleton<ResourceDataManager>.Instance.GoldID ), currentCost );
			requiredMaterials.Add( new RequiredMaterial( itemData, difference ) );
		}
	}

	#endregion

	#region UI Messages

	private void FinishClickSuccess( PlayerManager.TransactionRecord transactionRecord )
	{
		transactionRecord.SetData( "Purchase Materials", "More Materials Popup", PlayerManager.TransactionRecord.AcquireType.Bought );
		
		for( var i = 0; i < requiredMaterials.Count; i++ )
		{
			BanditsSingleton<PlayerManager>.Instance.AddItem( requiredMaterials[ i ].ItemData.ID, requiredMaterials[ i ].Amount, transactionRecord, "Building Materials", OverflowType.Inbox, true );
		}
		BanditsSingleton<PlayerManager>.Instance.Save();
		
		transactionRecord.Send( true );

		// Clears the cost and the list so the next set of materials starts from zero.
		Reset();

		CloseWoodPopup();
	}

	private void FinishClickFail()
	{
		if( BanditsSingleton<TownUIManager>.Initialized )
		{
			BanditsSingleton<TownUIManager>.Instance.CloseAllPopups();
		}
	}

	#endregion

	public void Reset()
	{
		currentCost = 0;
		requiredMaterials.Clear();
	}
}
