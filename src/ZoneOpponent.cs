using UnityEngine;
using Pathfinding;

public class ZoneOpponent : ZoneCharacterOld
{
}
