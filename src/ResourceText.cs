/*
 * Shows one resource quantity as TextMeshPro text that counts toward each new value over a quarter
 * second. A subclass passes the resource ID to Setup. Setup subscribes to the player manager's
 * resource-change event and draws the current quantity at once through Refresh.
 */
using Holoville.HOTween;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshPro))]
public class ResourceText : BanditsBehaviour
{
   private TextMeshPro textMesh;

   private int ResourceID;

   private ResourceDataManager.ResourceData ResourceData;
  
   public int Cache { get; set;}

   protected void Setup(int id)
   {
      this.ResourceID   = id;
      this.ResourceData = BanditsSingleton<ResourceDataManager>.Instance.FindResource(this.ResourceID);
      this.textMesh     = this.GetComponent<TextMeshPro>();

      BanditsSingleton<PlayerManager>.Instance.ResourceChange += this.ResourceChange;

      this.Refresh();
   }

   /// <summary>
   /// Helper Methods
   /// </summary>

   public void Refresh()
   {
      this.Cache = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(this.ResourceID);
      this.ResourceChange(this.ResourceID, this.Cache);
   }

   /// <summary>
   /// Finalization
   /// </summary>

   private void OnDestroy()
   {
      if(BanditsSingleton<PlayerManager>.Initialized)
      {
         BanditsSingleton<PlayerManager>.Instance.ResourceChange -= this.ResourceChange;
      }
   }

   /// <summary>
   /// Resource Change
   /// </summary>

   private void ResourceChange(int id, int newAmount) 
   {
      if(id == this.ResourceID)
      {
         // An unchanged value is drawn directly. A change first kills any running Cache tween and
         // then starts a new one, so rapid updates restart from the number currently shown.
         if(this.Cache == newAmount)
         {
            this.HandleTextTweenUpdate(null);
         }
         else
         {
            HOTween.Kill(this);

            HOTween.To(this, 0.25f, new TweenParms().AutoKill(true).Prop("Cache", newAmount).OnUpdate(this.HandleTextTweenUpdate));
         }
      }
   }

   private void HandleTextTweenUpdate(TweenEvent p_callbackData)
   {
      // This method is called directly with null and also serves as the tween's update callback.
      // The argument is not used.
      if(this.textMesh == null)
      {
         return;
      }

      int capacity = this.ResourceData.Capacity;

      // Resources with a capacity show count/capacity; others show only the count.
      if(this.ResourceData.HasCapacity)
      {
         this.textMesh.SetText("{0}/{1}", this.Cache, capacity);
      }
      else
      {
         this.textMesh.SetText("{0}", this.Cache); 
      }

  }
}
