/*
 * Places this object at one of nine anchor points on a SlicedBox's background, such as a corner,
 * an edge midpoint or the centre, while keeping its own z. The box calls RefreshAnchorPosition
 * after each resize. It does nothing when the box, the background or the mesh filter is missing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SlicedBoxAnchor : BanditsBehaviour
{
   public SlicedBox SlicedBox;

   public GeneralUtils.Anchor Anchor;

   public void RefreshAnchorPosition()
   {
      if(this.SlicedBox == null)
      {
         return;
      }

      tk2dSlicedSprite background = this.SlicedBox.Background;
      if(background == null)
      {
         return;
      }

      // Reads the shared mesh's bounds, which give the size in the mesh's local space regardless
      // of the transform's scale.
      MeshFilter meshFilter = background.GetComponent<MeshFilter>();

      if(meshFilter == null)
      {
         return;
      }

      // Just want basic, no matter the sprite flip, since just acting as an anchor.
      Vector3 halfOfBounds = meshFilter.sharedMesh.bounds.size * 0.5f;

      // Each position lies half the mesh's bounding size away from zero. For example, a 200 by 100
      // mesh puts UpperRight at (100, 50) and LowerCenter at (0, -50). An unlisted anchor value
      // leaves the position unchanged.
      switch(this.Anchor)
      {
         case GeneralUtils.Anchor.LowerLeft:
            this.transform.localPosition = new Vector3(-halfOfBounds.x, -halfOfBounds.y, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.LowerCenter:
            this.transform.localPosition = new Vector3(0f, -halfOfBounds.y, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.LowerRight:
            this.transform.localPosition = new Vector3(halfOfBounds.x, -halfOfBounds.y, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.MiddleLeft:
            this.transform.localPosition = new Vector3(-halfOfBounds.x, 0f, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.MiddleCenter:
            this.transform.localPosition = new Vector3(0f, 0f, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.MiddleRight:
            this.transform.localPosition = new Vector3(halfOfBounds.x, 0f, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.UpperLeft:
            this.transform.localPosition = new Vector3(-halfOfBounds.x, halfOfBounds.y, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.UpperCenter:
            this.transform.localPosition = new Vector3(0f, halfOfBounds.y, this.transform.localPosition.z);
            break;
         case GeneralUtils.Anchor.UpperRight:
            this.transform.localPosition = new Vector3(halfOfBounds.x, halfOfBounds.y, this.transform.localPosition.z);
            break;
         default:
            break;
      }
   }
}
