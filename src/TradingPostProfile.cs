/*
 * A BuildingProfile subtype that adds no fields of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class TradingPostProfile : BuildingProfile
{
    public TradingPostProfile() {}
}
