/*
 * Shifts this object's local position vertically from Position by half the height of a tk2d
 * sprite's bounds, picking the direction from Anchor. The sprite is found on this object or,
 * failing that, on a child. Its change event is hooked so every sprite change re-runs Refresh, and
 * the component also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteAnchor : BanditsBehaviour
{
   public Vector2 Position;
   public tk2dBaseSprite.Anchor Anchor;

   public bool UseUntrimmed;

   private tk2dBaseSprite spriteToAnchor;

   private void Awake()
   {
      this.spriteToAnchor = this.GetComponent<tk2dBaseSprite>();
      if(this.spriteToAnchor != null)
      {
         this.spriteToAnchor.SpriteChanged += this.HandleSpriteChange;
      }

      this.Refresh();
   }

   private void HandleSpriteChange(tk2dBaseSprite spriteChanged)
   {
      this.Refresh();
   }

   public void Refresh()
   {
      if(this.spriteToAnchor == null)
      {
         // Falls back to a child sprite when this object has none, and hooks its change event only
         // when it is first found.
         this.spriteToAnchor = this.GetComponentInChildren<tk2dBaseSprite>();

         if(this.spriteToAnchor == null)
         {
            return;
         }

         this.spriteToAnchor.SpriteChanged += this.HandleSpriteChange;
      }

      if(this.spriteToAnchor == null)
      {
         return;
      }

      Bounds bounds;
      if(this.UseUntrimmed)
      {
         bounds = this.spriteToAnchor.GetUntrimmedBounds();
      }
      else
      {
         bounds = this.spriteToAnchor.GetBounds();
      }

      switch(this.Anchor)
      {
         case tk2dBaseSprite.Anchor.LowerCenter:
            // For example, a bounds height of 2 and a Position.y of 1 gives y = 2, and z stays
            // unchanged.
            this.transform.localPosition = new Vector3(this.Position.x, this.Position.y + (bounds.size.y * 0.5f), this.transform.localPosition.z);
            break;
         case tk2dBaseSprite.Anchor.UpperCenter:
            this.transform.localPosition = new Vector3(this.Position.x, this.Position.y - (bounds.size.y * 0.5f), this.transform.localPosition.z);
            break;
         // Other anchors leave the position unchanged.
         default:
            break;
      }
   }
}
