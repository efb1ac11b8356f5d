/*
 * Runs Google Play in-app billing through the Prime31 plugin as a singleton state machine. Setup
 * starts billing. RequestProducts waits for initialization, queries the inventory, fills the
 * registered InAppProduct entries and reloads purchases the store still holds. Each
 * PendingPurchase moves from Nothing through the store purchase, server receipt Verification,
 * store consumption and then Use, where server items are redeemed and content is delivered.
 * ProcessPendingPurchases is the dispatcher that every asynchronous callback re-enters; it stores
 * the chosen purchase in currentPurchase, which the plugin and server callbacks then read and
 * update. When nothing is left, CompletePurchase fires the callbacks, drops finished entries and
 * returns to Ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class PurchaseManager : BanditsSingleton<PurchaseManager>
{
	/// <summary>
	/// Declaration order matters: AttemptProductRequest compares with less-than, so every value
	/// declared before Initialized counts as not yet initialized.
	/// </summary>
	public enum State
	{
		Unsupported,
		Uninitialized,
		Initializing,
		Initialized,
		RequestingProducts,
		MissingProducts,
		Ready,
		ProcessingPurchases
	}
	
	/// <summary>
	/// Tracks one purchase through the pipeline. The dispatcher reads State to pick work, Data
	/// holds the store receipt needed for verification and consumption, and Verified keeps the
	/// server verdict until consumption finishes.
	/// </summary>
	public class PendingPurchase
	{
		public enum PurchaseState
		{
			Nothing,
			Verification,
			Use,
			Cancelled,
			Failed,
			FailedToVerify,
			FailedToUse,
			Success
		}
		
		public delegate void PendingPurchaseDelegate(PurchaseState purchaseState);
		
		private event PendingPurchaseDelegate onPurchaseComplete;
		
		public string ProductID { get; private set; }
		public string ContextOfOffer { get; private set; }
		public PurchaseState State { get; set; }
		public bool Verified { get; set; }
		public Prime31.GooglePurchase Data { get; set; }
		
		public PendingPurchase(string productID, string contextOfOffer, PendingPurchaseDelegate onPurchaseComplete)
		{
			ProductID = productID;
			ContextOfOffer = contextOfOffer;
			
			this.onPurchaseComplete = onPurchaseComplete;
		}
		
		/// <summary>
		/// Reports State to the callback at most once, because the delegate is cleared after the
		/// call. A purchase that the manager keeps for retry therefore gets no later notification
		/// through it, and purchases reloaded from the store have a null callback.
		/// </summary>
		public void CompletePurchase()
		{
			if (onPurchaseComplete != null)
				onPurchaseComplete(State);

			onPurchaseComplete = null;
		}
	}
	
	/// <summary>
	/// Base for a sellable item, matched to the store by Product. Subclasses must supply
	/// DeliverContent and may override the empty Handle hooks, which the manager calls as a
	/// purchase advances.
	/// </summary>
	public abstract class InAppProduct
	{
		public string Name { get; private set; }
		public string Product { get; private set; }
		public bool Loaded { get; set; }
		public string ProductName { get; private set; }
		public string ProductPrice { get; private set; }
		public string ProductDescription { get; private set; }
		public string ProductCurrencyCode { get; private set; }
		public string ProductType{ get; private set; }
		
		protected string contextOfOffer;
		
		public InAppProduct(string name, string product)
		{
			Name = name;
			Product = product;
		}
		
		/// <summary>
		/// Called by the inventory result for each SKU that matches a registered product. It
		/// removes a fixed suffix from the store title and sets Loaded so callers can tell that
		/// store data has arrived.
		/// </summary>
		public void SetProductData(string name, string description, string price, string currencyCode, string type)
		{
			string strippedProductName = name;
			strippedProductName = strippedProductName.Replace(" (Little Bandits)", string.Empty);
			
			ProductName = strippedProductName;
			ProductDescription = description;
			ProductPrice = price;
			ProductCurrencyCode = currencyCode;
			ProductType = type;

			Loaded = true;
		}

		public abstract void DeliverContent();

		/// <summary>
		/// Overrides should call the base so that contextOfOffer is set before the store purchase
		/// starts.
		/// </summary>
		public virtual void StartPurchase(string contextOfOffer)
		{
			this.contextOfOffer = contextOfOffer;
		}

		public virtual void HandlePurchaseCancelled(string message)
		{
		}
		
		public virtual void HandlePurchaseFailed(string message)
		{
		}

		public virtual void HandlePurchaseError(string message)
		{
		}
		
		/// <summary>
		/// The manager passes the purchase's original JSON receipt here, not a separate identifier;
		/// the other validation hooks receive the same value.
		/// </summary>
		public virtual void HandlePurchaseValidationSuccess(string transactionIdentifier)
		{
		}
		
		public virtual void HandlePurchaseValidationFailed(string transactionIdentifier)
		{
		}

		public virtual void HandlePurchaseValidationError(string transactionIdentifier)
		{
		}
	}
	
	/// <summary>
	/// Purchase whose asynchronous step is outstanding. It is set only by ProcessPendingPurchases,
	/// and the store and verification callbacks assume it still refers to that purchase.
	/// </summary>
	private PendingPurchase currentPurchase;
	/// <summary>
	/// New requests are inserted at index 0 and List.Find returns the first match, so newer
	/// purchases are handled before older ones in the same state.
	/// </summary>
	private List<PendingPurchase> pendingPurchases = new List<PendingPurchase>();
	private List<InAppProduct> availableProducts = new List<InAppProduct>();
	/// <summary>
	/// Server item list that UseNextItem redeems. Each entry is removed when its use response
	/// arrives, so the recursion ends once the list is empty.
	/// </summary>
	private ArrayList verifiedItems;
	/// <summary>
	/// Request body reused for receipt verification; it is cleared before each request and again in
	/// CompletePurchase.
	/// </summary>
	private Hashtable postData = new Hashtable();

	public State CurrentState { get; private set; }
	
	private bool isProcessing = false;
	
	/// <summary>
	/// Store purchase and consume events stay hooked for the object's lifetime and are removed in
	/// OnDestroy; billing-support events are hooked separately in Setup.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		
		CurrentState = State.Uninitialized;
		
		Prime31.GoogleIABManager.consumePurchaseFailedEvent 		+= HandleConsumePurchaseFailedEvent;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent 		+= HandleConsumePurchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent 			+= HandlePurchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent 				+= HandlePurchaseFailed;
		
		if (UnityEngine.Debug.isDebugBuild)
		{
			Prime31.GoogleIAB.enableLogging(true);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		Prime31.GoogleIABManager.consumePurchaseFailedEvent 		-= HandleConsumePurchaseFailedEvent;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent 		-= HandleConsumePurchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent 			-= HandlePurchaseSucceededEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent 				-= HandlePurchaseFailed;
	}
	
	/// <summary>
	/// Acts only from Uninitialized, so repeated calls neither re-subscribe nor re-init. The
	/// billing-support handlers later set the state to Initialized or Unsupported.
	/// </summary>
	public void Setup()
	{
		if (CurrentState == State.Uninitialized)
		{
			CurrentState = State.Initializing;
			
			Prime31.GoogleIABManager.billingSupportedEvent 				+= HandleBillingSupported;
			Prime31.GoogleIABManager.billingNotSupportedEvent 			+= HandleBillingNotSupported;
			
			Prime31.GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		}
	}

	public void AddProduct(InAppProduct newProduct)
	{
		availableProducts.Add(newProduct);
	}

	public void ClearProducts()
	{
		availableProducts.Clear();
	}

	public void RequestProducts()
	{
		StartCoroutine(AttemptProductRequest());
	}

	/// <summary>
	/// Yields one frame at a time until the state is Initialized or later; Unsupported,
	/// Uninitialized and Initializing keep it waiting. The query uses the Product IDs registered
	/// when the wait ends.
	/// </summary>
	IEnumerator AttemptProductRequest()
	{
		while (CurrentState < State.Initialized)
			yield return null;
		
		CurrentState = State.RequestingProducts;
		
		List<string> pendingProductRequests = new List<string>();
		
		for(int i = 0; i < availableProducts.Count; i++)
		{
			pendingProductRequests.Add(availableProducts[i].Product);
		}
		
		// Both result handlers unsubscribe these, so each query delivers a single result, and a
		// retry subscribes again.
		Prime31.GoogleIABManager.queryInventorySucceededEvent 		+= HandleProductRequestComplete;
		Prime31.GoogleIABManager.queryInventoryFailedEvent 			+= HandleProductRequestFailed;
		
		Prime31.GoogleIAB.queryInventory(pendingProductRequests.ToArray());
	}

	void HandleProductRequestFailed(string message)
	{
		DisableLogging.Logger.LogError("PurchaseManager::HandleProductRequestFailed(string): Product request failed [" + message + "].");
		
		Prime31.GoogleIABManager.queryInventorySucceededEvent 		-= HandleProductRequestComplete;
		Prime31.GoogleIABManager.queryInventoryFailedEvent 			-= HandleProductRequestFailed;
		
		CurrentState = State.MissingProducts;
		
		// Schedules RequestProducts by name after two seconds, so a failed query repeats until one
		// succeeds.
		Invoke("RequestProducts", 2f);
	}
	
	/// <summary>
	/// Outside Ready, which includes while purchases are processing, the request is dropped and
	/// onPurchaseComplete is never called.
	/// </summary>
	public void AttemptPurchaseProduct(string productID, string contextOfOffer, PendingPurchase.PendingPurchaseDelegate onPurchaseComplete)
	{
		DisableLogging.Logger.LogError("PurchaseManager::PurchaseProduct(string, string): Current state is [" + CurrentState + "].");
		
		if (CurrentState == State.Ready)
		{
			PendingPurchase newPurchase = new PendingPurchase(productID, contextOfOffer, onPurchaseComplete);
			pendingPurchases.Insert(0, newPurchase);

			// Retry previously failed purchases.
			for (int i = 0; i < pendingPurchases.Count; i++)
			{
				PendingPurchase purchase = pendingPurchases[i];

				// Each failed step goes back to the state that re-runs it. For example, a receipt
				// in FailedToVerify returns to Verification and is sent to the server again after
				// the new purchase's store step.
				if (purchase.State == PendingPurchase.PurchaseState.FailedToVerify)
					purchase.State = PendingPurchase.PurchaseState.Verification;
				else if (purchase.State == PendingPurchase.PurchaseState.FailedToUse)
					purchase.State = PendingPurchase.PurchaseState.Use;
			}

			ProcessPendingPurchases();
		}
	}

	public void AttemptProcessPendingPurchases()
	{
		if (CurrentState == State.Ready)
		{
			ProcessPendingPurchases();
		}
	}

	/// <summary>
	/// Starts the store purchase for an entry in Nothing; the result arrives later through
	/// HandlePurchaseSucceededEvent or HandlePurchaseFailed. An unknown product ID is marked
	/// Failed, so the dispatcher does not pick that entry again.
	/// </summary>
	void ProcessPurchase(PendingPurchase pendingPurchase)
	{
		if (pendingPurchase.State == PendingPurchase.PurchaseState.Nothing)
		{
			// Actually initiate the purchase.
			InAppProduct inAppProduct = FindProduct(pendingPurchase.ProductID);

			if (inAppProduct == null)
			{
				DisableLogging.Logger.LogError("PurchaseManager::AttemptProductPurchase(PendingPurchase): Couldn't find InAppProduct for productID [" + pendingPurchase.ProductID + "].");
				
				pendingPurchase.State = PendingPurchase.PurchaseState.Failed;
				
				ProcessPendingPurchases();
				
				return;
			}

			inAppProduct.StartPurchase(pendingPurchase.ContextOfOffer);
			Prime31.GoogleIAB.purchaseProduct(pendingPurchase.ProductID);
		}
		else
		{
			DisableLogging.Logger.LogError("PurchaseManager::AttemptProductPurchase(PendingPurchase): Purchase state for PendingPurchase was invalid. Should never get here.");

			ProcessPendingPurchases();
		}
	}

	/// <summary>
	/// Picks one step per call, in fixed priority: a purchase to start (Nothing), then a receipt to
	/// verify, then items to use, and otherwise it finishes. For example, with [Nothing,
	/// Verification] the store purchase runs first; after it succeeds both entries are in
	/// Verification and the one at index 0 is verified. Until GameInitialization reports Complete,
	/// it does nothing and leaves the state unchanged.
	/// </summary>
	void ProcessPendingPurchases()
	{
		if (GameInitialization.Instance.CurrentState == GameInitialization.State.Complete)
		{
			CurrentState = State.ProcessingPurchases;

			DisableLogging.Logger.Log("HEREIAM: Processing your purchases.");

			currentPurchase = pendingPurchases.Find(x => x.State == PendingPurchase.PurchaseState.Nothing);

			if (currentPurchase != null)
			{
				ProcessPurchase(currentPurchase);
			}
			else
			{
				DisableLogging.Logger.Log("HEREIAM: Passed nothing.");

				currentPurchase = pendingPurchases.Find(x => x.State == PendingPurchase.PurchaseState.Verification);

				if (currentPurchase != null)
				{
					DisableLogging.Logger.Log("HEREIAM: In ur verification.");

					DisableLogging.Logger.Log("HEREIAM: In ur performing verification.");

					PerformReceiptVerification(currentPurchase.Data);
				}
				else
				{
					DisableLogging.Logger.Log("HEREIAM: Passed ur verification.");

					currentPurchase = pendingPurchases.Find(x => x.State == PendingPurchase.PurchaseState.Use);

					if (currentPurchase != null)
					{
						DisableLogging.Logger.Log("HEREIAM: Using ur items.");

						// A single Use entry triggers redemption of the whole server item list,
						// and the outcome is then applied to every entry in Use.
						UseAllItems();
					}
					else
					{
						CompletePurchase();
					}
				}
			}
		}
	}

	void UseAllItems()
	{
		NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.GetUserItems(delegate (NORBERIO.Network.LGServerCommunication.LGResponse userItemsResponse)
		{
			if (userItemsResponse.Success)
			{
				verifiedItems = userItemsResponse.Object["items"] as ArrayList;
				
				UseNextItem();
			}
			else
			{
				UseItemError();
			}
		});
	}
	
	/// <summary>
	/// Redeems the first item by its order_id and recurses from the response callback, so the
	/// requests run one after another. The content to deliver is found by order_info, and a product
	/// that is not found is logged and skipped. With an empty list, every Use entry becomes Success
	/// and control returns to the dispatcher.
	/// </summary>
	void UseNextItem()
	{
		if (verifiedItems.Count > 0)
		{
			Hashtable userItem = verifiedItems[0] as Hashtable;
			
			NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.UseItem((int)userItem["order_id"], delegate (NORBERIO.Network.LGServerCommunication.LGResponse useItemResponse) 
			{
				verifiedItems.Remove(userItem);
				
				if (useItemResponse.Success)
				{
					string productId = userItem["order_info"] as string;
					
					InAppProduct inAppProduct = FindProduct(productId);
					
					if (inAppProduct == null)
					{
						DisableLogging.Logger.LogError("PurchaseManager::UseNextItem(void): Couldn't find InAppProduct for productID [" + productId + "].");
					}
					else
					{
						inAppProduct.DeliverContent();
					}
				}
				else
				{
					DisableLogging.Logger.LogError("PurchaseManager::UseNextItem(void): Error using item [" + useItemResponse.Error + "].");
					
					UseItemError();
				}
				
				UseNextItem();
			});
		}
		else
		{
			for(int i = 0; i < pendingPurchases.Count; i++)
			{
				PendingPurchase pendingPurchase = pendingPurchases[i];

				if (pendingPurchase.State == PendingPurchase.PurchaseState.Use)
				{
					pendingPurchase.State = PendingPurchase.PurchaseState.Success;
				}
			}

			ProcessPendingPurchases();
		}
	}

	/// <summary>
	/// FailedToUse entries survive CompletePurchase, and AttemptPurchaseProduct later resets them
	/// to Use.
	/// </summary>
	void UseItemError()
	{
		for(int i = 0; i < pendingPurchases.Count; i++)
		{
			PendingPurchase pendingPurchase = pendingPurchases[i];

			if (pendingPurchase.State == PendingPurchase.PurchaseState.Use)
			{
				pendingPurchase.State = PendingPurchase.PurchaseState.FailedToUse;
			}
		}

		ProcessPendingPurchases();
	}

	/// <summary>
	/// Consumes by product ID; the result comes back through the consume succeeded or failed
	/// handler.
	/// </summary>
	public void ConsumeProduct(Prime31.GooglePurchase googlePurchase)
	{
		Prime31.GoogleIAB.consumeProduct(googlePurchase.productId);
	}

	void HandleBillingSupported()
	{
		CurrentState = State.Initialized;
	}
	
	void HandleBillingNotSupported(string message)
	{
		CurrentState = State.Unsupported;
		
		DisableLogging.Logger.LogError("PurchaseManager::HandleBillingNotSupported(string): Billing it not supported on this device [" + message + "].");
	}

	/// <summary>
	/// Fills store data for matching products and then replaces all pending purchases with the ones
	/// the inventory still reports as owned. Those entries start in Verification with a null
	/// callback, so they go through server verification and consumption again.
	/// </summary>
	void HandleProductRequestComplete(List<Prime31.GooglePurchase> googlePurchases, List<Prime31.GoogleSkuInfo> googleSkus)
	{
		Prime31.GoogleIABManager.queryInventorySucceededEvent 		-= HandleProductRequestComplete;
		Prime31.GoogleIABManager.queryInventoryFailedEvent 			-= HandleProductRequestFailed;

		for(int i = 0; i < googleSkus.Count; i++)
		{
			Prime31.GoogleSkuInfo googleSku = googleSkus[i];

			InAppProduct inAppProduct = FindProduct(googleSku.productId);

			if (inAppProduct == null)
			{
				DisableLogging.Logger.LogError("PurchaseManager::HandleProductRequestComplete(List<GooglePurchase>, List<GoogleSkuInfo>): Couldn't find InAppProduct for productID [" + googleSku.productId + "].");
				continue;
			}

			inAppProduct.SetProductData(googleSku.title, googleSku.description, googleSku.price, googleSku.priceCurrencyCode, googleSku.type);
		}

		if (CurrentState == State.RequestingProducts)
			CurrentState = State.Ready;
		
		// Reset pending purchases.
		pendingPurchases.Clear();

		// Google Play remembers our transactions so stick any unverified ones in the pending purchases list.
		for(int i = 0; i < googlePurchases.Count; i++)
		{
			PendingPurchase newPurchase = new PendingPurchase(googlePurchases[i].productId, "Previous Session", null);
			newPurchase.Data = googlePurchases[i];
			newPurchase.State = PendingPurchase.PurchaseState.Verification;
			pendingPurchases.Add(newPurchase);
		}

		AttemptProcessPendingPurchases();
	}

	/// <summary>
	/// Consumption follows verification whether or not the receipt was valid, and Verified decides
	/// the outcome: Use for a valid receipt, otherwise FailedToVerify. An unknown product also
	/// gives FailedToVerify.
	/// </summary>
	void HandleConsumePurchaseSucceededEvent(Prime31.GooglePurchase googlePurchase)
	{
		InAppProduct inAppProduct = FindProduct(currentPurchase.ProductID);

		if (inAppProduct == null)
		{
			DisableLogging.Logger.LogError("PurchaseManager::HandleConsumePurchaseSucceededEvent(GooglePurchase): Could not find product with matching ID [" + currentPurchase.ProductID + "].");
			currentPurchase.State = PendingPurchase.PurchaseState.FailedToVerify;
		}
		else if (currentPurchase.Verified)
		{
			currentPurchase.State = PendingPurchase.PurchaseState.Use;
			inAppProduct.HandlePurchaseValidationSuccess(googlePurchase.originalJson);
		}
		else
		{
			currentPurchase.State = PendingPurchase.PurchaseState.FailedToVerify;
			inAppProduct.HandlePurchaseValidationFailed(googlePurchase.originalJson);
		}

		ProcessPendingPurchases();
	}

	/// <summary>
	/// A failed consume leaves the purchase in FailedToVerify, so the next AttemptPurchaseProduct
	/// sends it through verification again.
	/// </summary>
	void HandleConsumePurchaseFailedEvent(string message)
	{
		currentPurchase.State = PendingPurchase.PurchaseState.FailedToVerify;

		InAppProduct inAppProduct = FindProduct(currentPurchase.ProductID);

		if (inAppProduct == null)
		{
			DisableLogging.Logger.LogError("PurchaseManager::HandleConsumePurchaseFailedEvent(string): Could not find product with matching ID [" + currentPurchase.ProductID + "].");
		}
		else
		{
			inAppProduct.HandlePurchaseError(message);
		}

		ProcessPendingPurchases();
	}
	
	void HandlePurchaseSucceededEvent(Prime31.GooglePurchase googlePurchase)
	{
		DisableLogging.Logger.LogError("PurchaseManager::HandlePurchaseSucceededEvent(GooglePurchase): Successfull google purchase for ID [" + googlePurchase.productId + "].");

		currentPurchase.Data = googlePurchase;
		currentPurchase.State = PendingPurchase.PurchaseState.Verification;

		ProcessPendingPurchases();
	}
	
	void HandlePurchaseFailed(string message, int response)
	{
		// Purchase Failed
		DisableLogging.Logger.LogError("PurchaseManager::HandlePurchaseFailed(string, int): Purchase failed with message [" + message + "] and response [" + response + "].");

		InAppProduct inAppProduct = FindProduct(currentPurchase.ProductID);

		// Response -1005 goes to the cancellation hook and ends in Cancelled; any other response
		// ends in Failed. CompletePurchase removes entries in both states.
		if (response == -1005)
		{
			if (inAppProduct == null)
			{
				DisableLogging.Logger.Log("PurchaseManager::HandlePurchaseFailed(string, int): Could not find product with matching ID [" + currentPurchase.ProductID + "].");
			}
			else
			{
				inAppProduct.HandlePurchaseCancelled(message);
			}

			currentPurchase.State = PendingPurchase.PurchaseState.Cancelled;
		}
		else
		{
			if (inAppProduct == null)
			{
				DisableLogging.Logger.Log("PurchaseManager::HandlePurchaseFailed(string, int): Could not find product with matching ID [" + currentPurchase.ProductID + "].");
			}
			else
			{
				inAppProduct.HandlePurchaseFailed(message);
			}

			currentPurchase.State = PendingPurchase.PurchaseState.Failed;
		}

		ProcessPendingPurchases();
	}
	
	/// <summary>
	/// Sends the receipt JSON and its signature to the game server. The reply handler works on
	/// currentPurchase, not on this receipt.
	/// </summary>
	private void PerformReceiptVerification(Prime31.GooglePurchase googlePurchase)
	{
		postData.Clear();
		postData["data"] = googlePurchase.originalJson;
		postData["signature"] = googlePurchase.signature;
		
		DisableLogging.Logger.Log("PurchaseManager::HandlePurchaseAwaitingVerification(GooglePurchase): Starting receipt verification.");

		NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.VerifyReceipt(postData, delegate (NORBERIO.Network.LGServerCommunication.LGResponse serverResponse) {
			HandleReceiptVerificationResult(serverResponse);
		});
	}
	
	/// <summary>
	/// A status of valid sets Verified. Any other status still consumes the product but leaves
	/// Verified false, so the consume handler marks the purchase FailedToVerify. A server error
	/// skips consumption and marks FailedToVerify directly, which leaves the store purchase
	/// unconsumed.
	/// </summary>
	private void HandleReceiptVerificationResult(NORBERIO.Network.LGServerCommunication.LGResponse serverResponse)
	{
		InAppProduct inAppProduct = FindProduct(currentPurchase.ProductID);

		if (inAppProduct == null)
		{
			DisableLogging.Logger.Log("PurchaseManager::HandleReceiptVerificationResult(LGServerCommunication.LGResponse): Could not find product with matching ID [" + currentPurchase.ProductID + "].");
			currentPurchase.State = PendingPurchase.PurchaseState.FailedToVerify;
			ProcessPendingPurchases();
		}
		else if (serverResponse.Success)
		{
			string status = serverResponse.Object["status"] as string;

			if (status.Equals("valid"))
			{
				DisableLogging.Logger.Log("PurchaseManager::HandleReceiptVerificationResult(LGServerCommunication.LGResponse): Receipt validation successful.");
				
				currentPurchase.Verified = true;
				ConsumeProduct(currentPurchase.Data);
			}
			else
			{
				DisableLogging.Logger.Log("PurchaseManager::HandleReceiptVerificationResult(LGServerCommunication.LGResponse): Receipt validation failed.");
				
				ConsumeProduct(currentPurchase.Data);
			}
		}
		else
		{
			DisableLogging.Logger.Log("PurchaseManager::HandleReceiptVerificationResult(LGServerCommunication.LGResponse): Error in receipt validation: " + serverResponse.Error.Error);

			currentPurchase.State = PendingPurchase.PurchaseState.FailedToVerify;
			inAppProduct.HandlePurchaseValidationError(currentPurchase.Data.originalJson);
			ProcessPendingPurchases();
		}
	}

	/// <summary>
	/// Matches on the store ID in Product, not on Name, and returns null when no product matches.
	/// </summary>
	InAppProduct FindProduct(string productID)
	{
		return availableProducts.Find (x => x.Product.Equals(productID));
	}

	/// <summary>
	/// Fires every pending callback. Entries in Cancelled, Failed or Success are removed, and so
	/// are entries still in Nothing, Verification or Use after they are logged; FailedToVerify and
	/// FailedToUse entries stay. The loop runs backwards so removals do not shift entries not yet
	/// visited.
	/// </summary>
	void CompletePurchase()
	{
		postData.Clear();

		CurrentState = State.Ready;

		for(int i = pendingPurchases.Count - 1; i >= 0; i--)
		{
			PendingPurchase pendingPurchase = pendingPurchases[i];

			pendingPurchase.CompletePurchase();

			switch(pendingPurchase.State)
			{
			case PendingPurchase.PurchaseState.Nothing:
			case PendingPurchase.PurchaseState.Verification:
			case PendingPurchase.PurchaseState.Use:
				DisableLogging.Logger.LogError("PurchaseManager::CompletePurchase(void): Invalid purchase state found for pending purchase [" + pendingPurchase.State + "].");
				pendingPurchases.Remove(pendingPurchase);
				break;
				
			case PendingPurchase.PurchaseState.Cancelled:
			case PendingPurchase.PurchaseState.Failed:
			case PendingPurchase.PurchaseState.Success:
				pendingPurchases.Remove(pendingPurchase);
				break;
			}
		}
	}
}
