/*
 * Builds an AssetCollection for a named event sprite collection, taking its tk2d sprite data from
 * an asset bundle or from Resources, then adds it to the inherited assetCollections list and
 * returns it.
 */
using System;
using DisableLogging;
using UnityEngine;

public class EventAssetManager : AssetManager<EventAssetManager>
{
    protected override AssetCollection CreateSpriteCollection(string collectionName)
    {
        tk2dSpriteCollectionData spriteCollectionData = null;
        if (AssetBundleManager.UseAssetBundles)
        {
            // Sets the captured spriteCollectionData local when the bundle is delivered; if the
            // prefab is missing it logs an error and leaves the value null.
            AssetBundleManager.AssetBundleLoadedDelegate loadCallback = (string name, AssetBundle bundle) =>
            {
                GameObject gameObject = bundle.LoadAsset<GameObject>(string.Format("{0}assets@{1}", collectionName.ToLower(), tk2dSystem.CurrentPlatform));
                if (gameObject == null)
                {
                    DisableLogging.Logger.LogError("EventAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
                }
                else
                {
                    spriteCollectionData = gameObject.GetComponent<tk2dSpriteCollectionData>();
                }
            };
            // For collection "Forest" this gives "events/forest.<platform>"; the prefab name
            // inside the bundle is lowercased the same way.
            string bundleName = string.Format("events/{0}.{1}", collectionName.ToLower(), BanditsSingleton<AssetBundleManager>.Instance.CurrentPlatform);
            BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache(bundleName, loadCallback, false, true);
        }
        else
        {
            // Keeps the original casing: "Forest" loads Events/Forest/ForestAssets.
            GameObject assetObject = (GameObject)Resources.Load("Events/" + collectionName + "/" + collectionName + "Assets", typeof(GameObject));
            spriteCollectionData = assetObject.GetComponent<tk2dSpriteCollectionData>();
        }
        // The collection is created and registered even if the sprite data stayed null.
        AssetCollection assetCollection = new AssetCollection(collectionName, spriteCollectionData);
        assetCollections.Add(assetCollection);
        return assetCollection;
    }
}
