/*
 * Loads tk2d tileset atlases, trying Resources first and falling back to a cached asset bundle,
 * and registers each in assetCollections under its atlas name. Decoration atlases live alongside
 * the tileset's own atlas but carry a "Decorations" prefix, and DecorationsForName reuses a
 * registered one before creating it.
 */
using DisableLogging;

public class TilesetAssetManager : AssetManager<TilesetAssetManager>
{
	private const string DecorationsPrefix = "Decorations";

	protected override AssetCollection CreateSpriteCollection(string collectionName)
	{
		return CreateSpriteCollection(collectionName, false);
	}

	private AssetCollection CreateSpriteCollection(string collectionName, bool isDecoration)
	{
		string atlasName = collectionName;
		if (isDecoration)
		{
			// For example "Forest" becomes "DecorationsForest", which is both the asset name and
			// the registered collection name.
			atlasName = "Decorations" + collectionName;
		}
		// Looks under Tilesets/<collection>/Atlas/<atlas>, e.g.
		// Tilesets/Forest/Atlas/DecorationsForest for a decoration atlas.
		UnityEngine.GameObject gameObject = UnityEngine.Resources.Load("Tilesets/" + collectionName + "/Atlas/" + atlasName) as UnityEngine.GameObject;
		AssetCollection assetCollection = null;
		if (gameObject == null)
		{
			if (AssetBundleManager.UseAssetBundles)
			{
				// One lowercased bundle per tileset, e.g. "tilesets/forestobjects", serves both
				// the plain and the decoration atlas.
				BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache("tilesets/" + collectionName.ToLower() + "objects", delegate(string name, UnityEngine.AssetBundle bundle)
				{
					gameObject = bundle.LoadAsset<UnityEngine.GameObject>(atlasName);
					if (gameObject == null)
					{
						Logger.LogError("TilesetAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
					}
					else
					{
						assetCollection = new AssetCollection(atlasName, gameObject.GetComponent<tk2dSpriteCollectionData>());
						assetCollections.Add(assetCollection);
					}
				}, false, true);
			}
			else
			{
				Logger.LogError("TilesetAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
			}
		}
		else
		{
			assetCollection = new AssetCollection(atlasName, gameObject.GetComponent<tk2dSpriteCollectionData>());
			assetCollections.Add(assetCollection);
		}
		// Null when neither Resources nor the bundle produced the atlas.
		return assetCollection;
	}

	public tk2dSpriteCollectionData DecorationsForName(string collectionName)
	{
		// Matches on the prefixed name, so plain atlases registered under the bare collection name
		// are never returned here.
		AssetCollection assetCollection = assetCollections.Find((AssetCollection x) => x.Name.Equals("Decorations" + collectionName));
		if (assetCollection == null)
		{
			assetCollection = CreateSpriteCollection(collectionName, true);
		}
		return assetCollection.Data;
	}
}
