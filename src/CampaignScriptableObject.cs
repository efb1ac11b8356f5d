using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A region of the campaign as the campaign editor saves it: which zone and section it is, its tileset, the
/// player's start, its stories, map objects, actors, encounters, decorations and effects.
/// WorldSerializer builds the region from it.
/// </summary>
public class CampaignScriptableObject : ScriptableObject
{
    public string Zone;
    public string Section;
    public string Tileset;

    public ZonePlayer.ZonePlayerProfile Player = new ZonePlayer.ZonePlayerProfile();
    public List<ZoneStory.ZoneStoryProfile> Stories = new List<ZoneStory.ZoneStoryProfile>();
    public List<ZoneMapObject.ZoneMapObjectProfile> MapObjects = new List<ZoneMapObject.ZoneMapObjectProfile>();
    public List<ZoneActor.ZoneActorProfile> Actors = new List<ZoneActor.ZoneActorProfile>();
    public List<ZoneEncounter.ZoneEncounterProfile> Encounters = new List<ZoneEncounter.ZoneEncounterProfile>();
    public List<ZoneDecoration.ZoneDecorationProfile> Decorations = new List<ZoneDecoration.ZoneDecorationProfile>();
    public List<ZoneEffect.ZoneEffectProfile> Effects = new List<ZoneEffect.ZoneEffectProfile>();

    /// <summary>
    /// The name of a region's section in the campaign's folders.
    /// </summary>
    public static string SectionName(int regionNumber)
    {
        return "Region" + regionNumber;
    }
}
