/*
 * Displays one player resource as a count label and a clipped fill bar, both animating toward new
 * values. A subclass calls Setup with the resource ID, which subscribes to the player manager's
 * resource-change event and then calls Refresh. Refresh replays the stored quantity through the
 * same handler, so the first draw skips animation. For self-generating resources, Update also
 * shows a countdown to the next unit in the Maximum label until capacity is reached.
 */
using Holoville.HOTween;
using I2.Loc;
using TMPro;
using UnityEngine;

public class ResourceBar : BanditsBehaviour
{
   public TextMeshPro Current;

   public TextMeshPro Maximum;

   public tk2dClippedSprite Fill;
   
   /// <summary>
   /// Initialization
   /// </summary>

   private int ResourceID;

   private ResourceDataManager.ResourceData ResourceData;
  
   /// <summary>
   /// This is the displayed amount. HOTween animates it through its property name "Cache", so the
   /// property must keep this name.
   /// </summary>
   public int Cache { get; set;}

   protected void Setup(int id)
   {
      this.ResourceID    = id;
      this.ResourceData  = BanditsSingleton<ResourceDataManager>.Instance.FindResource(this.ResourceID);
      this.Generator     = ResourceData.IsSelfGenerator;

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
   /// Update
   /// </summary>

   private int lastTime;

   private bool Generator;

   private void Update()
   {
      if(Generator
      && this.ResourceData != null
      && BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(this.ResourceData.ID) < this.ResourceData.Capacity)
      {
         // Time until the next unit is the last generation time plus the generation interval,
         // minus now. For example, 100 + 60 - 130 gives 30. The label is rewritten only when this
         // value changes.
         int TimeLeft = BanditsSingleton<PlayerManager>.Instance.FindResourceTime(this.ResourceID) + this.ResourceData.Generation - BanditsSingleton<GameManager>.Instance.CurrentTime;

         if(TimeLeft != this.lastTime)
         {
            this.Maximum.text = "+1 in " + BanditsUtils.ConvertToBanditsTime(TimeLeft);


            this.lastTime = TimeLeft;
         }
      }
   }

   /// <summary>
   /// Resource Change
   /// </summary>

   private void ResourceChange(int id, int newAmount) 
   {
      if(id == this.ResourceID)
      {
         // Kill existing processes
         HOTween.Kill(this);
         HOTween.Kill(this.Fill);

         // Tween Text
         if(this.Cache == newAmount)
         {
            this.UpdateText();

            // When the amount is unchanged, text and fill are drawn at once. For example, Cache 5
            // with Capacity 20 clips the fill at 0.25.
            this.Fill.clipTopRight = new Vector2((float)(this.Cache) / (float)(this.ResourceData.Capacity), 1f);
         }
         else
         {
            // Otherwise Cache is tweened over half a second and the text is redrawn on each step.
            // The kills above stop an earlier tween from fighting this one.
            HOTween.To(this, 0.5f, new TweenParms().AutoKill(true).Prop("Cache", newAmount).OnUpdate(this.UpdateText));
         }


         // Tween Progress Bar
         if(this.Generator
         && newAmount >= this.ResourceData.Capacity)
         {
            // A full generator replaces the countdown with the filled label. Update then stops
            // overwriting it, because the quantity is no longer below capacity.
            this.Maximum.text =  ScriptLocalization.Other.Filled;
            
            this.Fill.clipTopRight = new Vector2(1f, 1f);
         }
         else
         {
            HOTween.To(this.Fill, 0.5f, new TweenParms().AutoKill(true).Prop("clipTopRight", new Vector2((float)(newAmount) / (float)(this.ResourceData.Capacity), 1f)));
         }
      }
   }

   private void UpdateText()
   {
      // Generators show current/capacity in one label. Other resources put the count in one label
      // and a localized maximum in the other.
      if(this.Generator)
      {
         this.Current.SetText("{0}/{1}", this.Cache, this.ResourceData.Capacity);
      }
      else
      {
         this.Current.SetText("{0}", this.Cache);
         this.Maximum.SetText(ScriptLocalization.Other.Max + ": {0}", this.ResourceData.Capacity);
      }
   }
}
