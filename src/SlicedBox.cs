/*
 * Holds the size of a sliced background sprite and rebuilds it when Width, Height or Build changes
 * that size. Each Build pushes the size onto the child sprite named Background. It then raises
 * OnSizeChange, whose built-in handler repositions every SlicedBoxAnchor beneath this object.
 */
using UnityEngine;

public class SlicedBox : BanditsBehaviour
{
   public delegate void SlicedBoxDelegate(SlicedBox slicedBox);

   [SerializeField]
   protected int width;

   [SerializeField]
   protected int height;

   protected tk2dSlicedSprite background;

   /// <summary>
   /// The event starts with a handler attached, so Build can raise it without a null check and
   /// child anchors follow each resize.
   /// </summary>
   public event SlicedBoxDelegate OnSizeChange = delegate(SlicedBox slicedBox)
   {
      SlicedBoxAnchor[] anchors = slicedBox.gameObject.GetComponentsInChildren<SlicedBoxAnchor>();
      for(int i = 0; i < anchors.Length; ++i)
      {
         anchors[i].RefreshAnchorPosition();
      }
   };

   public int Width
   {
      get
      {
         return this.width;
      }
      set
      {
         // An equal value returns early, which skips both a rebuild and an anchor pass.
         if(this.width == value)
         {
            return;
         }

         this.width = value;

         this.Build();
      }
   }

   public int Height
   {
      get
      {
         return this.height;
      }
      set
      {
         if(this.height == value)
         {
            return;
         }

         this.height = value;

         this.Build();
      }
   }

   public tk2dSlicedSprite Background
   {
      get
      {
         return this.background;
      }
   }

   public void Build(int newWidth, int newHeight)
   {
      this.width = newWidth;
      this.height = newHeight;

      this.Build();
   }

   public virtual void Build()
   {
      // The background is found on the first build. If it is missing, Build stops without raising
      // OnSizeChange.
      if(this.background == null)
      {
         this.background = this.gameObject.FindComponentInChild<tk2dSlicedSprite>("Background");

         if(this.background == null)
         {
            return;
         }
      }

      this.background.dimensions = new Vector2(this.width, this.height);

      // Tell Anyone that needs to know
      this.OnSizeChange(this);
   }
}
