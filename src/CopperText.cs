/*
 * Resource text, requiring a TextMeshPro component, that binds to the copper ID at Start.
 */
using UnityEngine;

[RequireComponent(typeof(TMPro.TextMeshPro))]
public class CopperText : ResourceText
{
	private void Start()
	{
		Setup(BanditsSingleton<ResourceDataManager>.Instance.CopperID);
	}
}
