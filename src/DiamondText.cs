/*
 * Shows the diamond item by calling Setup with ItemDataManager's diamond ID after the base start.
 */
using UnityEngine;

[RequireComponent(typeof(TMPro.TextMeshPro))]
public class DiamondText : ItemText
{
    protected override void Start()
    {
        base.Start();

        Setup(BanditsSingleton<ItemDataManager>.Instance.DiamondID);
    }
}
