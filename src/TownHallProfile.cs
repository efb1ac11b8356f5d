/*
 * A BuildingProfile subtype that adds no fields of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class TownHallProfile : BuildingProfile
{
    public TownHallProfile() {}
}
