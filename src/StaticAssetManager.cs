/*
 * Builds tk2d sprite collections for static assets, either from a cached asset bundle or from
 * Resources depending on AssetBundleManager.UseAssetBundles, and adds each result to the shared
 * assetCollections list.
 */
using DisableLogging;

public class StaticAssetManager : AssetManager<StaticAssetManager>
{
	protected override AssetCollection CreateSpriteCollection(string collectionName)
	{
		tk2dSpriteCollectionData data = null;
		if (AssetBundleManager.UseAssetBundles)
		{
			// The bundle name is the lowercased collection name plus "." and the bundle manager's
			// platform, and the asset inside is named "<lowercased name>@<tk2d platform>".
			BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache("static/" + collectionName.ToLower() + "." + BanditsSingleton<AssetBundleManager>.Instance.CurrentPlatform, delegate(string name, UnityEngine.AssetBundle bundle)
			{
				UnityEngine.GameObject gameObject = bundle.LoadAsset<UnityEngine.GameObject>(string.Format("{0}@{1}", collectionName.ToLower(), tk2dSystem.CurrentPlatform));
				if (gameObject == null)
				{
					Logger.LogError("StaticAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
				}
				else
				{
					// data is only set here; if the asset is missing it stays null, and a
					// collection wrapping null data is still created and registered below.
					data = gameObject.GetComponent<tk2dSpriteCollectionData>();
				}
			}, false, true);
		}
		else
		{
			UnityEngine.GameObject gameObject = UnityEngine.Resources.Load("Static/" + collectionName, typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			if (gameObject == null)
			{
				Logger.LogError("StaticAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
				// Unlike the bundle path, a missing Resources prefab returns null and registers
				// nothing.
				return null;
			}
			data = gameObject.GetComponent<tk2dSpriteCollectionData>();
		}
		AssetCollection assetCollection = new AssetCollection(collectionName, data);
		assetCollections.Add(assetCollection);
		return assetCollection;
	}
}
