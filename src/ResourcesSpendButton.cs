/*
 * Backs a button that pays a cost in either one resource or one item, tracked by spendType. A
 * SetData overload sets what is spent and how much. RefreshData reads the player's current
 * quantity and tints the cost label red when it falls short. A click runs the optional pre-check
 * and pre-spend hooks, removes the cost when Consume is set, saves and raises OnClickSuccess. A
 * click without enough instead opens a storage, gold or resource purchase popup, and each popup's
 * close handler unsubscribes itself and refreshes the data.
 */
using I2.Loc;

using TMPro;

using UnityEngine;

public class ResourcesSpendButton : BaseButton
{
   public IconAlignment Cost;

   public bool Consume;

   [SerializeField]
   private bool allowGoldPurchase = true;

   [SerializeField]
   private bool fillToCapacity = false; // if a purchase is missing, fill it to capacity rather than just purchase

   /// <summary>
   /// The cost label colour, recorded once by AssignColor and restored whenever the player can
   /// afford the cost.
   /// </summary>
   private Color startColor;

   private ResourceDataManager.ResourceData resourceData = null;
   private ItemDataManager.ItemData itemData = null;

   public delegate void ResourcesSpendButtonFailDelegate();

   public event ResourcesSpendButtonFailDelegate OnClickFail;

   public delegate void ResourcesSpendButtonSuccessDelegate(PlayerManager.TransactionRecord transactionRecord);

   public event ResourcesSpendButtonSuccessDelegate OnClickSuccess;
   
   public delegate bool ResourcesSpendButtonPreSpendDelegate();

   /// <summary>
   /// Both hooks can veto the click by returning false. As with any multicast delegate, when
   /// several handlers are subscribed only the last handler's return value counts.
   /// </summary>
   public event ResourcesSpendButtonPreSpendDelegate OnClickPreCheck;
   
   public event ResourcesSpendButtonPreSpendDelegate OnClickPreSpend;

   private int currentAmount;

   public enum SpendType
   {
      Resource,
      Item
   }

   private SpendType spendType;

   /// <summary>
   /// The amount needed per click. It is zero for gold when free gold costs are enabled.
   /// </summary>
   private int currentCost;

   public bool CanPurchase
   {
      get
      {
         // Compares against the amount cached by the last RefreshData call, not against a fresh
         // read.
         return this.currentAmount >= this.currentCost;
      }
   }

   public bool CanFit
   {
      get
      {
         // A cost above the storage capacity of the spent resource or item can never be met by
         // buying more. For example, a cost of 120 with a capacity of 100 gives false.
         int storageCapcity = int.MaxValue;
         switch (this.spendType)
         {
            case SpendType.Resource:
               storageCapcity = this.resourceData.Capacity;
               break;
            case SpendType.Item:
               storageCapcity = this.itemData.Capacity;
               break;
         }

         if(this.currentCost > storageCapcity)
         {
            return false;
         }

         return true;
      }
   }

   public void SetData(ResourceDataManager.ResourceData resourceData, int cost)
   {
      this.resourceData = resourceData;
      this.spendType    = SpendType.Resource;
      this.AssignColor();

      // Only the data for the active spend type is kept; the other field is cleared.
      this.itemData     = null;

      // When free gold costs are enabled, a gold price becomes zero and the label shows the
      // localized "Free" text instead of a number. Any gold balance then passes.
      if(resourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.GoldID
      && BanditsSingleton<GameManager>.Instance.FreeGoldCosts)
      {
         this.currentCost = 0;

         resourceData.SetIcon(this.Cost.Icon, BanditsUtils.IconType.Small);

         if(this.Cost != null)
         {
            this.Cost.Label.text = ScriptLocalization.Get("Other/Free", false);
         }

         if(this.Cost != null)
         {
            this.Cost.Refresh();
         }
      }
      else
      {
         this.currentCost = cost;

         if(this.Cost != null)
         {
            this.Cost.SetData(resourceData, this.currentCost, BanditsUtils.IconType.Small, true);
         }
      }

      // RefreshData runs last so the label colour matches the new cost straight away.
      this.RefreshData();
   }

   public void SetData(ItemDataManager.ItemData itemData, int cost)
   {
      this.itemData = itemData;
      this.spendType = SpendType.Item;
      this.AssignColor();

      this.resourceData = null;

      this.currentCost = cost;
        

      if (this.Cost != null)
      {
         this.Cost.SetData(itemData, this.currentCost, BanditsUtils.IconType.Small, true);
      }

      this.RefreshData();
   }

   protected override void Awake()
   {
      base.Awake();

      this.AssignColor();
   }

   private bool colorSet = false;
   private void AssignColor()
   {
      // Records the label colour only on the first call, whichever of Awake or SetData comes
      // first, so a later red tint is never taken as the start colour. The flag is set even when
      // Cost is null, so no later call records a colour.
      if (!this.colorSet)
      {
         this.colorSet = true;

         if (this.Cost == null)
         {
            return;
         }

         this.startColor = this.Cost.Label.color;
      }
   }

   public bool RefreshData()
   {
      switch (this.spendType)
      {
         case SpendType.Resource:
            this.currentAmount = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(this.resourceData.ID);
            break;
         case SpendType.Item:
            this.currentAmount = BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(this.itemData.ID);
            break;
      }

      // Holding 30 against a cost of 50 turns the label red and returns false. This is the same
      // test that CanPurchase uses.
      if(this.currentAmount >= this.currentCost)
      {
         if(this.Cost != null)
         {
            this.Cost.Label.color = this.startColor;
         }

         return true;
      }
      else
      {
         if(this.Cost != null)
         {
            this.Cost.Label.color = new Color(1,0,0,1);
         }

         return false;
      }
   }

   protected virtual void ResourcesSpendButtonClick()
   {
      // A missing pre-check hook counts as approval.
      if(this.OnClickPreCheck == null || this.OnClickPreCheck.Invoke())
      {
         if(this.currentAmount >= this.currentCost)
         {
            // One record is passed to the spend call and then to OnClickSuccess, so listeners
            // receive the same record the spend used.
            PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord(false);
            if(this.OnClickPreSpend == null || this.OnClickPreSpend.Invoke())
            {
               switch (this.spendType)
               {
                  case SpendType.Resource:
                     if(this.Consume)
                     {
                        // The negative amount spends the cost. Without Consume nothing is
                        // deducted, but the sound, the save and the success event still happen.
                        BanditsSingleton<PlayerManager>.Instance.AddResource(this.resourceData.ID, -this.currentCost, transactionRecord, "Spend Button");
                     }

                     if (this.resourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.CopperID)
                     {
                        S13Audio.AudioManager.Instance.PlayAudio("ui_resource_copper_spend");
                     }
                     else if (this.resourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.GoldID)
                     {
                        S13Audio.AudioManager.Instance.PlayAudio("ui_resource_gold_spend");
                     }
                     break;
                  case SpendType.Item:
                     if (this.Consume)
                     {
                        BanditsSingleton<PlayerManager>.Instance.AddItem(this.itemData.ID, -this.currentCost, transactionRecord, "Spend Button", OverflowType.Inbox, true);
                     }
                     break;
               }

               // Saves and refreshes after the spend so the cached amount and the label colour
               // reflect the new balance before listeners run.
               BanditsSingleton<PlayerManager>.Instance.Save();

               this.RefreshData();

               if(this.OnClickSuccess != null)
               {
                  this.OnClickSuccess(transactionRecord);
               }
            }
         }
         else
         {
            // OnClickFail is raised first, and then at most one popup opens. The storage popup
            // opens when the cost can never fit; otherwise a purchase popup opens, and only when
            // allowGoldPurchase is set.
            this.HandleClickFail();

            
            if(!this.CanFit)
            {
               // Subscribes before opening the popup. The close handler unsubscribes itself, so
               // each failed click adds exactly one handler.
               BanditsSingleton<NotEnoughStoragePopup>.Instance.WoodPopup.OnClose += this.HandleNotEnoughStoreClose;
               switch(this.spendType)
               {
                  case SpendType.Resource:
                     BanditsSingleton<NotEnoughStoragePopup>.Instance.SetData(this.resourceData);
                     break;
                  case SpendType.Item:
                     BanditsSingleton<NotEnoughStoragePopup>.Instance.SetData(this.itemData);
                     break;
               }
               BanditsSingleton<NotEnoughStoragePopup>.Instance.OpenWoodPopup();
            }
            else if(this.allowGoldPurchase)
            {
               switch(this.spendType)
               {
                  case SpendType.Resource:
                     if(this.resourceData.ID == BanditsSingleton<ResourceDataManager>.Instance.GoldID)
                     {
                        BanditsSingleton<MoreGoldPopup>.Instance.WoodPopup.OnClose += this.HandleMoreGoldClose;
                        BanditsSingleton<MoreGoldPopup>.Instance.OpenPopup(this.currentCost);
                     }
                     else
                     {
                        BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += this.HandleMoreResourcesClose;
                        // Requests just the shortfall: a cost of 50 while holding 30 asks for 20.
                        // With fillToCapacity and a capacity of 100, it asks for 70 instead.
                        if (!this.fillToCapacity)
                        {
                           BanditsSingleton<MoreResourcesPopup>.Instance.SetData(this.resourceData, this.currentCost - this.currentAmount);
                        }
                        else
                        {
                           BanditsSingleton<MoreResourcesPopup>.Instance.SetData(this.resourceData, this.resourceData.Capacity - this.currentAmount);
                        }
                        BanditsSingleton<MoreResourcesPopup>.Instance.OpenWoodPopup();
                     }
                     break;
                  case SpendType.Item:
                     BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose += this.HandleMoreResourcesClose;
                     if(!this.fillToCapacity)
                     {
                        BanditsSingleton<MoreResourcesPopup>.Instance.SetData(this.itemData, this.currentCost - this.currentAmount);
                     }
                     else
                     {
                        BanditsSingleton<MoreResourcesPopup>.Instance.SetData(this.itemData, this.itemData.Capacity - this.currentAmount);
                     }
                     BanditsSingleton<MoreResourcesPopup>.Instance.OpenWoodPopup();
                     break;
               }
            }
         }
      }
   }

   private void HandleMoreResourcesClose()
   {
      // Unsubscribes first so this handler runs once per popup opening. It then rereads the
      // quantity in case the popup bought more.
      BanditsSingleton<MoreResourcesPopup>.Instance.WoodPopup.OnClose -= this.HandleMoreResourcesClose;

      this.RefreshData();
   }

   private void HandleNotEnoughStoreClose()
   {
      BanditsSingleton<NotEnoughStoragePopup>.Instance.WoodPopup.OnClose -= this.HandleNotEnoughStoreClose;

      this.RefreshData();
   }

   private void HandleMoreGoldClose()
   {
      BanditsSingleton<MoreGoldPopup>.Instance.WoodPopup.OnClose -= this.HandleMoreGoldClose;

      this.RefreshData();
   }

   protected void HandleClickFail()
   {
      if(this.OnClickFail != null)
      {
         this.OnClickFail();
      }
   }

   public void ResetAmountColor()
   {
      if (this.Cost != null)
      {
         this.Cost.Label.color = this.startColor;
      }
   }
}
