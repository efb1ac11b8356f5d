/*
 * Creates sprite collections for the asset manager: each requested name gets an AssetCollection
 * built over StaticAssets, and the new collection is registered in assetCollections.
 */
using UnityEngine;

public class ResourceAssetManager : AssetManager<ResourceAssetManager>
{
	public tk2dSpriteCollectionData StaticAssets;
	
	protected override AssetManager<ResourceAssetManager>.AssetCollection CreateSpriteCollection (string collectionName)
	{
		AssetManager<ResourceAssetManager>.AssetCollection assetCollection = new AssetManager<ResourceAssetManager>.AssetCollection(collectionName, StaticAssets);
		assetCollections.Add(assetCollection);
		return assetCollection;
	}
}
