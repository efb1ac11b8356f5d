/*
 * Adds no members, only giving ZoneCharacterOld its own component type.
 */
using UnityEngine;

public class ZoneOpponent : ZoneCharacterOld
{
}
