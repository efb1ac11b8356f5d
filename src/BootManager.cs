/*
 * Scene singleton whose Start is empty, adding nothing beyond its base class.
 */
using UnityEngine;

public class BootManager : BanditsSceneSingleton<BootManager>
{
    private void Start()
    {
    }
}
