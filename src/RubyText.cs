/*
 * Calls the inherited Setup with the ruby item ID after the base Start has run.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshPro))]
public class RubyText : ItemText
{
   protected override void Start()
   {
      base.Start();

      this.Setup(BanditsSingleton<ItemDataManager>.Instance.RubyID);
   }
}
