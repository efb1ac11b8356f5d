using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Where a team's heroes stand in a duel, a lane each (left, middle, right, extra).
/// </summary>
public class HeroFormation : BanditsBehaviour
{
    public List<GameObject> Lanes = new List<GameObject>();
}
