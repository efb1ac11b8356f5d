/*
 * Holds a resource building's two numbers, a time and an amount, on top of BuildingProfile. Both
 * start at 0, and each setter wraps its assignment in PlayerManager's PerformHashCheck.
 */
using UnityEngine;
using System;

[Serializable]
public class ResourceGeneratorProfile : BuildingProfile
{
    [SerializeField]
    protected int ResourceTime = 0;
    [SerializeField]
    protected int ResourceAmount = 0;

    public ResourceGeneratorProfile() {}

    /// <summary>
    /// Time is an int, unlike the long StoreNextSaleTime of TravelingMerchantProfile.
    /// </summary>
    public int Time 
    { 
        get { return ResourceTime; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    ResourceTime = value;
                },
            true);
        }
    }
    public int Amount 
    { 
        get { return ResourceAmount; }
        set
        {
            BanditsSingleton<PlayerManager>.Instance.PerformHashCheck(
                delegate()  
                {
                    ResourceAmount = value;
                },
            true);
        }
    }
}
