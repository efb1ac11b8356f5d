using UnityEngine;
using System;

[Serializable]
public class FountainProfile : BuildingProfile
{
    public FountainProfile() {}
}
