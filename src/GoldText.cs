/**
 * Toggle the resource text with the correct data.
 */
using UnityEngine;

[RequireComponent(typeof(TMPro.TextMeshPro))]
public class GoldText : ResourceText
{
	private void Start()
    {
        Setup(BanditsSingleton<ResourceDataManager>.Instance.GoldID);
	}
}
