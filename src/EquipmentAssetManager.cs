/*
 * Supplies equipment assets. Sprite collections are built over the EquipmentAssets sprite data and
 * recorded in the inherited assetCollections list. FindSkeletonData looks up the skeleton data for
 * an equipment type, loading it from Resources only on the first request and caching it in
 * equipmentSkeletonAssets for later calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentAssetManager : AssetManager<EquipmentAssetManager>
{
    public tk2dSpriteCollectionData EquipmentAssets;

    private List<EquipmentSkeletonAsset> equipmentSkeletonAssets = new List<EquipmentSkeletonAsset>();

    private class EquipmentSkeletonAsset
    {
        public EquipmentSkeletonAsset(EquipmentDataManager.Type type, SkeletonDataAsset asset)
        {
            Type = type;
            Asset = asset;
        }

        public EquipmentDataManager.Type Type { get; private set; }
        public SkeletonDataAsset Asset { get; private set; }
    }

    /// <summary>
    /// Each call adds a new entry to assetCollections, even when the name has been seen before.
    /// </summary>
    protected override AssetCollection CreateSpriteCollection(string collectionName)
    {
        var item = new AssetCollection(collectionName, EquipmentAssets);
        assetCollections.Add(item);
        return item;
    }

    public SkeletonDataAsset FindSkeletonData(EquipmentDataManager.Type equipmentType)
    {
        var foundData = equipmentSkeletonAssets.Find(x => x.Type == equipmentType);
        if (foundData == null)
        {
            // The path comes from the enum name, for example Equipment/ followed by the type name.
            // A failed load returns null, and that null is still cached, so later calls return
            // null without loading again.
            var skeletonDataAsset = Resources.Load("Equipment/" + equipmentType, typeof (SkeletonDataAsset)) as SkeletonDataAsset;
            foundData = new EquipmentSkeletonAsset(equipmentType, skeletonDataAsset) ;
            equipmentSkeletonAssets.Add(foundData);
        }

        return foundData.Asset;
    }
}
