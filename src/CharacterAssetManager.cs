/*
 * Loads and caches character sprite atlases and skeleton animation data, from asset bundles when
 * AssetBundleManager.UseAssetBundles is set and from Resources otherwise. A public Find call
 * starts FindAnimationData, which returns a per-character AnimationData entry from the
 * animationData cache or loads front, back and extras assets into it, then hands that entry to the
 * caller's lambda. For front and back requests, SetupSpriteCollections then makes sure the
 * skeleton carries both the shared "character" atlas and the character's own atlas before the
 * SkeletonLoadedDelegate fires, loading either through LoadAsset when needed. The shared atlas is
 * kept in the common field and loaded character atlases in the assetCollections list, so later
 * requests reuse them. All loading runs in coroutines on this component, so callbacks can fire
 * frames after the Find call returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logger = DisableLogging.Logger;

public class CharacterAssetManager : AssetManager<CharacterAssetManager>
{
    #region Delegates

    /// <summary>
    /// Cache entry for one character; Name is fixed at construction while the three assets are set
    /// later, so in bundle mode a null FrontData or BackData means the load is still in progress.
    /// </summary>
    private class AnimationData
    {
        public AnimationData(string name, SkeletonDataAsset frontData, SkeletonDataAsset backData, GameObject extras)
        {
            Name = name;
            FrontData = frontData;
            BackData = backData;
            Extras = extras;
        }

        public string Name { get; private set; }
        public SkeletonDataAsset FrontData { get; set; }
        public SkeletonDataAsset BackData { get; set; }
        public GameObject Extras { get; set; }
    }

    public delegate void AssetLoadedDelegate(tk2dSpriteCollectionData asset);

    public delegate void SkeletonLoadedDelegate(SkeletonDataAsset asset);

    private delegate void AnimationLoadedDelegate(AnimationData data);

    /// <summary>
    /// FindAnimationExtra passes true for loaded together with the Extras object, which is null
    /// when no Extras asset was found.
    /// </summary>
    public delegate void AnimationExtraLoadedDelegate(bool loaded, GameObject obj);

    private static bool startedBackgroundLoad = false;

    #endregion

    /// <summary>
    /// Shared atlas added to every skeleton set up by SetupSkeleton; in bundle mode it stays null
    /// until a LoadAsset("character") callback assigns it.
    /// </summary>
    private tk2dSpriteCollectionData common;
    private List<AnimationData> animationData = new List<AnimationData>();

    /// <summary>
    /// In Resources mode the first read loads the shared atlas synchronously; in bundle mode the
    /// getter only returns the field, so a null result tells callers to start loading it.
    /// </summary>
    private tk2dSpriteCollectionData Common
    {
        get
        {
            if (common == null)
            {
                if (!AssetBundleManager.UseAssetBundles)
                {
                    var commonObject = Resources.Load("Atlases/Characters/Character", typeof (GameObject)) as GameObject;
                    common = commonObject.GetComponent<tk2dSpriteCollectionData>();
                }
            }
            return common;
        }
    }

    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Front and back requests share one cached AnimationData per character; only the chosen
    /// skeleton goes on to sprite-collection setup.
    /// </summary>
    public void FindFrontAnimationData(string characterName, SkeletonLoadedDelegate callback)
    {
        StartCoroutine(FindAnimationData(characterName, (data) => { SetupSpriteCollections(data.FrontData, characterName, callback); }));
    }

    public void FindBackAnimationData(string characterName, SkeletonLoadedDelegate callback)
    {
        StartCoroutine(FindAnimationData(characterName, (data) => { SetupSpriteCollections(data.BackData, characterName, callback); }));
    }

    public void FindAnimationExtra(string characterName, AnimationExtraLoadedDelegate callback)
    {
        StartCoroutine(FindAnimationData(characterName, (data) => { callback(true, data.Extras); }));
    }

    /// <summary>
    /// A skeleton with two or more sprite collections is treated as already holding the shared and
    /// character atlases and is returned at once; one with a single collection goes through
    /// SetupSkeleton, and the callback fires once two are attached.
    /// </summary>
    private void SetupSpriteCollections(SkeletonDataAsset data, string characterName, SkeletonLoadedDelegate callback)
    {
        var count = data.spriteCollections.Count;
        if (count > 1)
        {
            callback(data);
        }
        else
        {
            StartCoroutine(SetupSkeleton(characterName, data, callback));
        }
    }

    /// <summary>
    /// Unlike SetupSkeleton, this waits for the shared atlas load to finish before polling, but
    /// adds nothing to the skeleton itself, so it only returns once something else attaches a
    /// second collection.
    /// </summary>
    private IEnumerator WaitForCharacterSpriteCollection(SkeletonDataAsset asset, SkeletonLoadedDelegate callback)
    {
        //load common if it doesn't exist
        if (Common == null)
        {
            yield return StartCoroutine(LoadAsset("character", (newData) => { common = newData; }));
        }

        //wait until the common asset is loaded and the skeleton has the common atlas in its spriteCollections before continuing
        while (asset.spriteCollections.Count < 2)
        {
            yield return null;
        }

        callback(asset);
    }

    private IEnumerator SetupSkeleton(string characterName, SkeletonDataAsset asset, SkeletonLoadedDelegate callback)
    {
        //load common if it doesn't exist
        if (Common == null)
        {
            // The load is started without yield so the shared and character atlases load in
            // parallel; the polling loop below waits for both.
            StartCoroutine(LoadAsset("character", (newData) =>
                                                      {
                                                          common = newData;
                                                          // Checked inside the callback because another setup
                                                          // may already have attached the shared atlas while
                                                          // this load ran.
                                                          if (!asset.spriteCollections.Contains(Common))
                                                          {
                                                              asset.spriteCollections.Add(common);
                                                          }
                                                      }));
        }
        else if (!asset.spriteCollections.Contains(Common))
        {
            asset.spriteCollections.Add(common);
        }


        //load character if it doesn't exist
        tk2dSpriteCollectionData data = null;
        var assetCollection = assetCollections.Find(x => x.Name == characterName);
        if (assetCollection == null)
        {
            StartCoroutine(LoadAsset(characterName, (newData) =>
                                                        {
                                                            data = newData;                                                            
                                                            // Two setups for the same character can both miss
                                                            // the cache and load the atlas; matching on the
                                                            // loaded object rather than the name avoids
                                                            // registering the same collection twice.
                                                            if (!assetCollections.Exists(x => x.Data == data))
                                                            {
                                                                assetCollection = new AssetCollection(characterName, data);
                                                                assetCollections.Add(assetCollection);
                                                            }

                                                            if (!asset.spriteCollections.Contains(data))
                                                            {
                                                                asset.spriteCollections.Add(data);
                                                            }
                                                        }));
        }
        else
        {
            data = assetCollection.Data;
            if (!asset.spriteCollections.Contains(data))
            {
                asset.spriteCollections.Add(data);
            }
        }

        //wait until the common and specific assets are loaded and the skeleton has them both in its spriteCollections before continuing
        while (asset.spriteCollections.Count < 2)
        {
            yield return null;
        }

        callback(asset);
    }

    /// <summary>
    /// Resolves one atlas by name and passes it to callback after any bundle download finishes.
    /// Bundle names are lowercased and suffixed with the bundle platform, so "Orc" becomes
    /// "characters/orc." plus that platform, while OnLoadAsset looks up the asset inside as "Orc@"
    /// plus the tk2d platform, keeping the original case.
    /// </summary>
    private IEnumerator LoadAsset(string characterName, AssetLoadedDelegate callback)
    {
        tk2dSpriteCollectionData data = null;
        if (AssetBundleManager.UseAssetBundles)
        {
            var foundBundle = false;
            var bundleName = string.Format("characters/{0}.{1}", characterName.ToLower(), BanditsSingleton<AssetBundleManager>.Instance.CurrentPlatform);
            BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache(bundleName, (name,asset) =>
            {
                if (asset != null)
                {
                    data = OnLoadAsset(characterName, asset);
                    foundBundle = true;
                }
            }, true, true);
            // foundBundle only turns true if LoadFromCache ran its callback with a bundle before
            // returning; otherwise the bundle is fetched through LoadBundlesRoutine, which this
            // coroutine waits on before calling back.
            if (!foundBundle)
            {
                yield return StartCoroutine(BanditsSingleton<AssetBundleManager>.Instance.LoadBundlesRoutine(new List<string> {bundleName},
                                                                                                             (name, asset) => { data = OnLoadAsset(characterName, asset); }, null, true, false, true));
            }
        }
        else
        {
            var gameObject = Resources.Load("Characters/" + characterName + "/Atlas/" + characterName, typeof (GameObject)) as GameObject;
            data = gameObject.GetComponent<tk2dSpriteCollectionData>();
        }
        callback(data);
    }

    private tk2dSpriteCollectionData OnLoadAsset(string characterName, AssetBundle assetBundle)
    {
        var data = assetBundle.LoadAsset(string.Format("{0}@{1}", characterName, tk2dSystem.CurrentPlatform)) as GameObject;
        return data.GetComponent<tk2dSpriteCollectionData>();
    }

    /// <summary>
    /// Loads or reuses a character's animation entry and calls callback with it once front and back
    /// are present.
    /// </summary>
    private IEnumerator FindAnimationData(string characterName, AnimationLoadedDelegate callback)
    {
        // Lookup is by exact, case-sensitive name, while bundle names are lowercased, so "Orc" and
        // "orc" make separate entries that load the same bundle.
        var foundData = animationData.Find(x => x.Name.Equals(characterName));
        if (foundData == null)
        {
            if (AssetBundleManager.UseAssetBundles)
            {

                var foundBundle = false;
                // The empty entry goes into the cache before loading so concurrent requests for
                // the same character find it and wait in the else branch instead of loading again.
                foundData = new AnimationData(characterName, null, null, null);
                animationData.Add(foundData);
                var bundleName = string.Format("skeletons/{0}", characterName.ToLower());
                BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache(bundleName, (name, asset) =>
                {
                    if (asset != null)
                    {
                        OnLoadAnimation(name, asset, foundData, callback);
                        foundBundle = true;
                    }
                }, true, true);
                if (!foundBundle)
                {
                    yield return StartCoroutine(BanditsSingleton<AssetBundleManager>.Instance.LoadBundlesRoutine(new List<string> {bundleName},
                                                                                                                 (name, asset) => { OnLoadAnimation(name, asset, foundData, callback); }, null, true, false, true));
                }
                // Dropping a failed entry lets a later request retry, and ends the wait of any
                // caller polling on it, which then returns without calling back.
                if (foundData.FrontData == null || foundData.BackData == null)
                {
                    animationData.Remove(foundData);
                }
            }
            else
            {
                // Resources mode loads synchronously and calls back in the same frame; a missing
                // asset just leaves its field null.
                var frontAsset = Resources.Load("Characters/" + characterName + "/Animation/Front", typeof (SkeletonDataAsset)) as SkeletonDataAsset;
                var backAsset = Resources.Load("Characters/" + characterName + "/Animation/Back", typeof (SkeletonDataAsset)) as SkeletonDataAsset;
                var extrasObject = Resources.Load("Characters/" + characterName + "/Animation/Extras", typeof (GameObject)) as GameObject;

                foundData = new AnimationData(characterName, frontAsset, backAsset, extrasObject);
                animationData.Add(foundData);

                callback(foundData);
            }
        }
        else
        {
            // Waits while the entry is both still loading and still cached; removal by the loading
            // request ends the wait.
            while ((foundData.FrontData == null || foundData.BackData == null) && animationData.Contains(foundData))
            {
                yield return null;
            }

            if (foundData.FrontData != null && foundData.BackData != null)
            {
                callback(foundData);
            }
        }
    }

    /// <summary>
    /// Front and back are required: if either is missing an error is logged, front being checked
    /// first, and the entry stays unfilled so FindAnimationData removes it. Extras is optional and
    /// may be null.
    /// </summary>
    private void OnLoadAnimation(string bundleName, AssetBundle asset, AnimationData foundData,
                                 AnimationLoadedDelegate callback)
    {
        var frontData = asset.LoadAsset<SkeletonDataAsset>("Front");
        var backData = asset.LoadAsset<SkeletonDataAsset>("Back");
        if (frontData == null)
        {
            Logger.LogError("AssetManager::AnimationForFaction(string): Failed to load front animation data for " + bundleName);
        }
        else if (backData == null)
        {
            Logger.LogError("AssetManager::AnimationForFaction(string): Failed to load back animation data for " + bundleName);
        }
        else
        {
            var extras = asset.LoadAsset<GameObject>("Extras");
            foundData.FrontData = frontData;
            foundData.BackData = backData;
            foundData.Extras = extras;
            callback(foundData);
        }
    }

    /// <summary>
    /// Creates and registers a sprite collection for collectionName at once, without coroutines. In
    /// bundle mode only the cached bundle is used and the asset name is lowercased as well; if the
    /// cache callback does not set collection before LoadFromCache returns, the registered entry
    /// wraps null. In Resources mode a missing prefab logs an error and returns null without
    /// registering anything.
    /// </summary>
    protected override AssetCollection CreateSpriteCollection(string collectionName)
    {
        tk2dSpriteCollectionData collection = null;

        if (AssetBundleManager.UseAssetBundles)
        {
            BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache(string.Format("characters/{0}.{1}", collectionName.ToLower(),
                                                                                      BanditsSingleton<AssetBundleManager>.Instance.CurrentPlatform),
                                                                        (name, bundle) =>
                                                                        {
                                                                            var data = bundle.LoadAsset(string.Format("{0}@{1}", collectionName.ToLower(),
                                                                                                                      tk2dSystem.CurrentPlatform)) as GameObject;
                                                                            if (data == null)
                                                                            {
                                                                                Logger.LogError("CharacterAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
                                                                            }
                                                                            else
                                                                            {
                                                                                collection = data.GetComponent<tk2dSpriteCollectionData>();
                                                                            }
                                                                        }, false, true);
        }
        else
        {
            var prefab = Resources.Load("Characters/" + collectionName + "/Atlas/" + collectionName) as GameObject;
            if (prefab == null)
            {
                Logger.LogError("CharacterAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
                return null;
            }

            collection = prefab.GetComponent<tk2dSpriteCollectionData>();
        }

        var newCollection = new AssetCollection(collectionName, collection);
        assetCollections.Add(newCollection);
        return newCollection;
    }
}
