/*
 * A tab button that swaps between selected and deselected sprites and turns off uiItem and value
 * adjustment while selected. Start turns off scale adjustment.
 */
using UnityEngine;

public class TabButton : BaseButton
{
   public tk2dSprite SelectSprite;

   public tk2dSprite DeSelectSprite;

   protected override void Start()
   {
      base.Start();

      this.AdjustScale = false;
   }

   public void Select(bool select)
   {
      this.AdjustValue = !select;

      this.uiItem.enabled = !select;

      this.SelectSprite.gameObject.SetActive(select);
      this.DeSelectSprite.gameObject.SetActive(!select);
   }
}
