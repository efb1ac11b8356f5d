using UnityEngine;

public class ItemAssetManager : AssetManager<ItemAssetManager>
{
	public tk2dSpriteCollectionData ItemAssets;

	protected override AssetCollection CreateSpriteCollection(string collectionName)
	{
		AssetCollection assetCollection = new AssetCollection(collectionName, ItemAssets);
		assetCollections.Add(assetCollection);
		return assetCollection;
	}
}
