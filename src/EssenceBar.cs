/**
 * Toggle the resource bar with the correct data.
 */
using UnityEngine;

public class EssenceBar : ResourceBar
{
	private void Start()
    {
        Setup(BanditsSingleton<ResourceDataManager>.Instance.EssenceID);
	}
}
