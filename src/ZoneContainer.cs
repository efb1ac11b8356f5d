/*
 * Holds the parent objects that loaded zone objects, such as actors, decorations and effects, move
 * themselves under, one per kind.
 */
using UnityEngine;

public class ZoneContainer : BanditsBehaviour
{
    public GameObject PlayerContainer;
    public GameObject StoriesContainer;
    public GameObject MapObjectsContainer;
    public GameObject ActorsContainer;
    public GameObject EncountersContainer;
    public GameObject DecorationsForegroundContainer;
    public GameObject DecorationsMidgroundContainer;
    public GameObject EffectsContainer;
}
