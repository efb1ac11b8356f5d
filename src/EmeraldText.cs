/*
 * Shows the emerald item by calling Setup with ItemDataManager's emerald ID after the base start.
 */
using UnityEngine;

[RequireComponent(typeof(TMPro.TextMeshPro))]
public class EmeraldText : ItemText
{
    protected override void Start()
    {
        base.Start();

        Setup(BanditsSingleton<ItemDataManager>.Instance.EmeraldID);
    }
}
