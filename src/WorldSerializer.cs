/*
 * Builds a zone's scene objects from a campaign data asset and tears them down again, at runtime
 * through Begin and in the editor through LateUpdate. In edit mode, LateUpdate compares
 * CampaignData with loadedData each frame and calls Unload and Load to bring the scene in line.
 * Begin sets both fields itself so that comparison sees no change. Load puts a Zone and the map
 * under one managed root, then instantiates the player, stories, map objects, actors, encounters,
 * decorations and effects from the data, looking most assets up in Resources and falling back to
 * asset bundles. Unload destroys that root and clears loadedData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DisableLogging;

[ExecuteInEditMode]
public class WorldSerializer : BanditsSceneSingleton<WorldSerializer>
{
    /// <summary>
    /// Pairs a prefab asset with the scene instance Load created from it; Load records one pair for
    /// the map and one for each story or encounter FSM it finds.
    /// </summary>
    [Serializable]
    public class PrefabReplace
    {
        public GameObject Prefab;
        public GameObject Instance;

        public PrefabReplace(GameObject prefab, GameObject instance)
        {
            Prefab = prefab;
            Instance = instance;
        }
    }

    /// <summary>
    /// The campaign the scene should show. In edit mode LateUpdate rebuilds whenever this differs
    /// from loadedData, and setting it to null unloads.
    /// </summary>
    public CampaignScriptableObject CampaignData;
    /// <summary>
    /// The campaign currently built into the scene, or null when nothing is. Unload clears it, and
    /// Begin and LateUpdate set it just before calling Load.
    /// </summary>
    [SerializeField]
    CampaignScriptableObject loadedData;
    /// <summary>
    /// Root object created by Load that holds the Zone and Map instances; destroying it in Unload
    /// removes both.
    /// </summary>
    [SerializeField]
    GameObject serializedData;
    /// <summary>
    /// ZoneContainer component of the instantiated Zone prefab, passed to every zone object's Load
    /// so the object can reparent itself.
    /// </summary>
    [SerializeField]
    ZoneContainer zoneContainer;

    // we have to use our own structure because there is a bug in prefabutility
    [SerializeField]
    private List<PrefabReplace> prefabsToReplace = new List<PrefabReplace>();

    public ZoneContainer ZoneContainer
    {
        get
        {
            return zoneContainer;
        }
    }

    /// <summary>
    /// Resources folder for the current zone and section; for example Zone A and Section 2 give
    /// Campaign/Zones/A/2, and Load appends a slash and the asset names.
    /// </summary>
    string ZoneFilePath { 
        get
        {
            return "Campaign/Zones/" + CampaignData.Zone + "/" + CampaignData.Section;
        }
    }

    /// <summary>
    /// Drops any previous zone first, then gives CampaignData and loadedData the same game data so
    /// the edit-mode check in LateUpdate sees them as equal and does not rebuild.
    /// </summary>
    public void Begin()
    {
        Unload();

        CampaignData = loadedData = GameManager.Instance.CampaignData;
        
        Load();
    }

    //Updates serializer to apply any CampaignData changes
    void LateUpdate()
    {
        // In play mode this method does nothing, so loading depends on Begin. The four cases are:
        // same data does nothing, changed data unloads then loads, newly set data loads, and
        // cleared data unloads.
        if (Application.isEditor && !Application.isPlaying)
        {
            bool campaignDataSet = CampaignData != null;
            bool loadedDataSet = loadedData != null;

            if (campaignDataSet)
            {
                if (loadedDataSet)
                {
                    if (CampaignData == loadedData)
                    {
                        // everything is equal, don't do anything
                        return;
                    }

                    // The old zone has to go first, because Load refuses to build while
                    // serializedData is still set.
                    Unload();
                }

                // load the new campaign data
                loadedData = CampaignData;
                Load();
            }
            else if (loadedDataSet)
            {
                // pressed new campaign, unload our stuff
                Unload();
            }
        }
    }

    /// <summary>
    /// Clears loadedData even when nothing was built, so the next edit-mode LateUpdate with
    /// CampaignData set will load again.
    /// </summary>
    private void Unload()
    {
        loadedData = null;

        if (serializedData == null)
            return;

        // DestroyImmediate removes the root at once, which works in edit mode and lets a Load
        // later in the same call see serializedData as null.
        DestroyImmediate(serializedData);
        serializedData = null;
    }

    /// <summary>
    /// Tries Resources.Load at path plus suffix, for example Campaign/Zones/A/2/ plus Map gives
    /// Campaign/Zones/A/2/Map. If that fails, it searches assets for an object whose name equals
    /// suffix alone. Null assets returns null with no log, and a search that finds nothing logs an
    /// error and returns null.
    /// </summary>
    GameObject LoadResource(string path, string suffix, GameObject[] assets)
    {
        GameObject obj;

        obj = Resources.Load<GameObject>(path + suffix);
        if (obj != null)
            return obj;

        if (assets == null)
            return null;

        for (int i = 0; i < assets.Length; ++i)
        {
            GameObject asset = assets[i];
            if (asset == null) continue;

            if (asset.name.Equals(suffix))
                return asset;
        }

        Logger.LogError("WorldSerializer::LoadResource(string, string, GameObject[]): Asset with name " + suffix + " could not be found.");
        return null;
    }

#region TILESET LOADING
    /// <summary>
    /// Returns every object Resources.LoadAll finds under path, unfiltered, when there are any;
    /// otherwise returns the GameObjects in assets that carry a T component. Which source is used
    /// therefore depends only on whether the Resources folder is empty.
    /// </summary>
    List<UnityEngine.Object> LoadTileset<T>(string path, List<GameObject> assets) where T : UnityEngine.Object
    {
        // first try to load an existing directory
        List<UnityEngine.Object> assetDirectory = new List<UnityEngine.Object>(Resources.LoadAll(path));
        if (assetDirectory.Count > 0) return assetDirectory;

        // none were found, check for if they exist behind an asset bundle
        assetDirectory = new List<UnityEngine.Object>();
        foreach (GameObject obj in assets)
        {
            T asset = obj.GetComponent<T>();

            if (asset != null)
                assetDirectory.Add(obj);
        }

        return assetDirectory;
    }

    /// <summary>
    /// Builds the zone from CampaignData in a fixed order. Any exception, including a missing map
    /// object or decoration, is logged, undoes the load and clears CampaignData. A missing story or
    /// encounter FSM only logs a warning and suppresses the final success message.
    /// </summary>
    void Load()
    {   
        // Stays true unless a story or encounter FSM is missing; it only controls the closing log
        // line.
        bool success = true;

        try
        {
            // A leftover root is removed instead of built over. Because Unload also nulls
            // loadedData, the next edit-mode LateUpdate loads again.
            if (serializedData != null)
            {
                Logger.LogError("WorldSerializer::Load(void): Load called while currentZone is not null. Unloading.");
                Unload();
            }
            else
            {
                string campaignPath = ZoneFilePath + "/";

                GameObject[] assets = null;
                // The bundle callback fills assets; until it has run, assets stays null and
                // LoadResource looks only in Resources. The bundle name lower-cases Zone but not
                // Section, for example campaigns/a/2 for Zone A and Section 2.
                if (AssetBundleManager.UseAssetBundles)
                {
                    AssetBundleManager.Instance.LoadFromCache("campaigns/" + CampaignData.Zone.ToLower() + "/" + CampaignData.Section, (name, assetBundle) =>
                    {
                        assets = assetBundle == null ? null : assetBundle.LoadAllAssets<GameObject>();
                    }, false, true);
                }

                // Reset so that the list describes only the zone being built now.
                prefabsToReplace.Clear();

                // generate container for assets
                serializedData = new GameObject("SerializedData(Managed)");
                serializedData.transform.parent = transform;

                // instantiate zone from resources
                GameObject zonePrefab = Resources.Load("Zone/Zone", typeof(GameObject)) as GameObject;
                GameObject zone = Instantiate(zonePrefab) as GameObject;
                zone.name = "Zone";
                zone.transform.parent = serializedData.transform;

                // Set here because every Load call below receives this container.
                zoneContainer = zone.GetComponent<ZoneContainer>();

                // Without a map the method returns here without throwing, so the catch block does
                // not run: the Zone stays under the root and loadedData stays set.
                GameObject map = LoadResource(campaignPath, "Map", assets);
                if (map == null)
                {
                    Logger.LogError("WorldSerializer::Load(void): TileMap data for " + CampaignData.Zone + "-" + CampaignData.Section + " not found.");
                    return;
                }

                GameObject mapObject = Instantiate(map) as GameObject;
                mapObject.name = "Map";
                mapObject.transform.parent = serializedData.transform;

                prefabsToReplace.Add(new PrefabReplace(map, mapObject));

                UnityEngine.Object playerPrefab = Resources.Load("Zone/Player");

                GameObject playerObj = Instantiate(playerPrefab) as GameObject;
                ZonePlayer player = playerObj.GetComponent<ZonePlayer>();
                player.Load(CampaignData.Player, zoneContainer);

                UnityEngine.Object storyPrefab = Resources.Load("Zone/Story");
                for (int i = 0; i < CampaignData.Stories.Count; ++i)
                {
                    ZoneStory.ZoneStoryProfile profile = CampaignData.Stories[i];

                    GameObject storyObj = Instantiate(storyPrefab) as GameObject;
                    ZoneStory story = storyObj.GetComponent<ZoneStory>();
                    story.Load(profile, zoneContainer);

                    // The FSM is found by the story object's name as it stands after story.Load,
                    // under the Stories folder or in the campaign bundle.
                    GameObject storyFSM = LoadResource(campaignPath + "Stories/", story.gameObject.name, assets);
                    if (storyFSM == null)
                    {
                        // The story stays in the scene without an FSM, and loading continues.
                        Logger.LogWarning("WorldSerializer::Load(void): ZoneStory " + story.gameObject.name + " loaded with no FSM.");
                        success = false;
                    }
                    else
                    {
                        GameObject fsm = Instantiate(storyFSM) as GameObject;
                        story.AssignFSM(fsm.GetComponent<PlayMakerFSM>());

                        prefabsToReplace.Add(new PrefabReplace(storyFSM, fsm));
                    }
                }

                // With bundles enabled, these lists come only from the bundle callbacks; otherwise
                // they come from Resources.LoadAll on Tilesets/Static. LoadTileset below uses them
                // only when its own Resources subfolder is empty.
                List<GameObject> staticAssets = new List<GameObject>();
                if (AssetBundleManager.UseAssetBundles)
                {
                    AssetBundleManager.Instance.LoadFromCache("tilesets/staticobjects", (name, staticBundle) =>
                    {
                        staticAssets.AddRange(staticBundle == null ? null : staticBundle.LoadAllAssets<GameObject>());
                    }, false, true);
                }
                else
                {
                    UnityEngine.Object[] staticObjects = Resources.LoadAll("Tilesets/Static");
                    for (int i = 0; i < staticObjects.Length; ++i)
                        staticAssets.Add(staticObjects[i] as GameObject);
                }

                string tilesetFolder = CampaignData.Tileset;

                List<GameObject> tilesetAssets = new List<GameObject>();
                if (AssetBundleManager.UseAssetBundles)
                {
                    // For a tileset named Forest this reads the bundle tilesets/forestobjects, or
                    // the Resources folder Tilesets/Forest when bundles are off.
                    AssetBundleManager.Instance.LoadFromCache("tilesets/" + tilesetFolder.ToLower() + "objects", (name, tilesetBundle) =>
                    {
                        tilesetAssets.AddRange(tilesetBundle == null ? null : tilesetBundle.LoadAllAssets<GameObject>());
                    }, false, true);
                }
                else
                {
                    UnityEngine.Object[] tilesetObjects = Resources.LoadAll("Tilesets/" + tilesetFolder);
                    for (int i = 0; i < tilesetObjects.Length; ++i)
                        tilesetAssets.Add(tilesetObjects[i] as GameObject);
                }

                // Each directory comes from the MapObjects subfolder in Resources or, if that is
                // empty, from the matching asset list filtered to ZoneMapObject prefabs.
                List<UnityEngine.Object> staticMapObjectDirectory = LoadTileset<ZoneMapObject>("Tilesets/Static/MapObjects", staticAssets);
                List<UnityEngine.Object> tilesetMapObjectDirectory = LoadTileset<ZoneMapObject>("Tilesets/" + tilesetFolder + "/MapObjects", tilesetAssets);
                for (int i = 0; i < CampaignData.MapObjects.Count; ++i)
                {
                    ZoneMapObject.ZoneMapObjectProfile profile = CampaignData.MapObjects[i];

                    // File overrides Name as the lookup key; an empty or null File falls back to
                    // Name.
                    string fileToSearch = profile.File;
                    if (string.IsNullOrEmpty(fileToSearch))
                        fileToSearch = profile.Name;

                    // The Static tileset is searched first, so a static asset shadows a tileset
                    // asset with the same name.
                    UnityEngine.Object mapObjectObj = staticMapObjectDirectory.Find(x => x.name.Equals(fileToSearch));
                    if (mapObjectObj == null)
                    {
                        mapObjectObj = tilesetMapObjectDirectory.Find(x => x.name.Equals(fileToSearch));
                        if (mapObjectObj == null)
                        {
                            // A missing asset aborts the whole load, and the catch below unloads
                            // everything built so far and clears CampaignData.
                            throw new Exception("WorldSerializer::Load(void): Could not find decoration with matching name " + fileToSearch + " in Static tileset or " + tilesetFolder + " tileset.");
                        }
                    }

                    GameObject mapObjectInstance = Instantiate(mapObjectObj) as GameObject;
                    ZoneMapObject zoneObject = mapObjectInstance.GetComponent<ZoneMapObject>();
                    zoneObject.Load(profile, zoneContainer);
                }

                // Every actor starts from the same Zone/Actor prefab, and ZoneActor.Load spawns
                // its character and mount from the profile.
                UnityEngine.Object actorPrefab = Resources.Load("Zone/Actor");
                for (int i = 0; i < CampaignData.Actors.Count; ++i)
                {
                    ZoneActor.ZoneActorProfile profile = CampaignData.Actors[i];

                    GameObject actorObj = Instantiate(actorPrefab) as GameObject;
                    ZoneActor actor = actorObj.GetComponent<ZoneActor>();
                    actor.Load(profile, zoneContainer);
                }

                UnityEngine.Object encounterPrefab = Resources.Load("Zone/Encounter");
                for (int i = 0; i < CampaignData.Encounters.Count; ++i)
                {
                    ZoneEncounter.ZoneEncounterProfile profile = CampaignData.Encounters[i];

                    GameObject encounterObj = Instantiate(encounterPrefab) as GameObject;
                    ZoneEncounter encounter = encounterObj.GetComponent<ZoneEncounter>();
                    encounter.Load(profile, zoneContainer);
                    
                    // Uses the same lookup and warning fallback as stories, under the Encounters
                    // folder.
                    GameObject encounterFSM = LoadResource(campaignPath + "Encounters/", encounter.gameObject.name, assets);
                    if (encounterFSM == null)
                    {
                        Logger.LogWarning("WorldSerializer::Load(void): ZoneEncounter " + encounter.gameObject.name + " loaded with no FSM.");
                        success = false;
                    }
                    else
                    {
                        GameObject fsm = Instantiate(encounterFSM) as GameObject;
                        encounter.AssignFSM(fsm.GetComponent<PlayMakerFSM>());

                        prefabsToReplace.Add(new PrefabReplace(encounterFSM, fsm));
                    }        
                }

                // Uses the same two-step lookup as map objects, filtered to ZoneDecoration, with
                // the Static tileset searched first.
                List<UnityEngine.Object> staticDecorationDirectory = LoadTileset<ZoneDecoration>("Tilesets/Static/Decorations", staticAssets);
                List<UnityEngine.Object> tilesetDecorationDirectory = LoadTileset<ZoneDecoration>("Tilesets/" + tilesetFolder + "/Decorations", tilesetAssets);
                for (int i = 0; i < CampaignData.Decorations.Count; ++i)
                {
                    ZoneDecoration.ZoneDecorationProfile profile = CampaignData.Decorations[i];

                    string fileToSearch = profile.File;
                    if (string.IsNullOrEmpty(fileToSearch))
                        fileToSearch = profile.Name;

                    UnityEngine.Object decObj = staticDecorationDirectory.Find(x => x.name.Equals(fileToSearch));
                    if (decObj == null)
                    {
                        decObj = tilesetDecorationDirectory.Find(x => x.name.Equals(fileToSearch));
                        if (decObj == null)
                        {
                            throw new Exception("WorldSerializer::Load(void): Could not find decoration with matching name " + fileToSearch + " in Static tileset or " + tilesetFolder + " tileset.");
                        }
                    }

                    GameObject decoration = Instantiate(decObj) as GameObject;
                    ZoneDecoration zoneObject = decoration.GetComponent<ZoneDecoration>();
                    zoneObject.Load(profile, zoneContainer);
                }

                // Each effect's animation is loaded by ZoneEffect.Load from its profile. Its
                // result is not used here, so a missing animation does not affect success.
                UnityEngine.Object effectPrefab = Resources.Load("Zone/Effect");
                for (int i = 0; i < CampaignData.Effects.Count; ++i)
                {
                    ZoneEffect.ZoneEffectProfile profile = CampaignData.Effects[i];

                    GameObject effectObj = Instantiate(effectPrefab) as GameObject;
                    ZoneEffect effect = effectObj.GetComponent<ZoneEffect>();
                    effect.Load(profile, zoneContainer);
                }

                if (success)
                {
                    Logger.Log("Successfully loaded CampaignData for " + CampaignData.Zone + "-" + CampaignData.Section + ".");
                }
            }
        }
        catch (Exception e)
        {
            // Clearing CampaignData after Unload leaves both fields null, so LateUpdate stays idle
            // instead of retrying each frame until new data is assigned.
            Logger.LogException(e);
            Unload();
            CampaignData = null;
        }
    }
#endregion

    public bool Save()
    {
        return true;
    }

    /// <summary>
    /// Only unloads. With CampaignData still set, the next edit-mode LateUpdate sees loadedData as
    /// null and builds the zone again.
    /// </summary>
    public void Reload()
    {
        Unload();
    }
}
