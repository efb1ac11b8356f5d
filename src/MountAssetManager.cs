/*
 * Loads mount skeleton data and tk2d sprite collections, from Resources or from asset bundles
 * depending on AssetBundleManager.UseAssetBundles, and returns results through callbacks. Each
 * public Find method runs FindAnimationData to get or cache a mount's four skeleton assets, then
 * SetupSkeleton attaches the shared "Mount" collection and the mount's own collection to the
 * chosen skeleton before calling back. The animationData list and the inherited assetCollections
 * list are caches shared by all requests. A bundle load registers an empty AnimationData entry
 * first, so later requests for the same mount wait for it to be filled instead of loading again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MountAssetManager : AssetManager<MountAssetManager> 
{
	public delegate void AssetLoadedDelegate(tk2dSpriteCollectionData asset);
	private delegate void AnimationLoadedDelegate(AnimationData data);
	public delegate void SkeletonLoadedDelegate(SkeletonDataAsset asset);

	#region Fields

	/// <summary>
	/// Shared sprite collection, filled lazily by Common from Resources, or by the
	/// LoadAsset("Mount") callback in SetupSkeleton when bundles are used.
	/// </summary>
	tk2dSpriteCollectionData common;
	/// <summary>
	/// One entry per mount name, matched with Equals in FindAnimationData; bundle entries start
	/// with null skeletons until OnLoadAnimation fills them.
	/// </summary>
	List<AnimationData> animationData = new List<AnimationData>();

	#endregion //Fields

	#region Properties

	/// <summary>
	/// With bundles enabled this getter never loads anything, so it returns null until
	/// SetupSkeleton stores a bundle-loaded collection in common.
	/// </summary>
	tk2dSpriteCollectionData Common
	{ 
		get
		{
			if (common == null && !AssetBundleManager.UseAssetBundles)
			{
				GameObject collectionRef = Resources.Load("Atlases/Mounts/Mount") as GameObject;
				common = collectionRef.GetComponent<tk2dSpriteCollectionData>();
			}
			return common;
		}
	}

	#endregion //Properties

	#region Methods

	/// <summary>
	/// The four Find methods differ only in which skeleton of the mount they pass to SetupSkeleton;
	/// the callback gets that skeleton once its sprite collections are attached.
	/// </summary>
	public void FindBodyFrontAnimationData(string characterName, SkeletonLoadedDelegate callback)
	{
		StartCoroutine(FindAnimationData(characterName, (AnimationData data) =>
		                                 {
			StartCoroutine(SetupSkeleton(characterName, data.BodyFront, callback));
		}));
	}

	public void FindHeadFrontAnimationData(string characterName, SkeletonLoadedDelegate callback)
	{
		StartCoroutine(FindAnimationData(characterName, (AnimationData data) =>
		                                 {
			StartCoroutine(SetupSkeleton(characterName, data.HeadFront, callback));
		}));
	}

	public void FindBodyBackAnimationData(string characterName, SkeletonLoadedDelegate callback)
	{
		StartCoroutine(FindAnimationData(characterName, (AnimationData data) =>
		                                 {
			StartCoroutine(SetupSkeleton(characterName, data.BodyBack, callback));
		}));
	}

	public void FindHeadBackAnimationData(string characterName, SkeletonLoadedDelegate callback)
	{
		StartCoroutine(FindAnimationData(characterName, (AnimationData data) =>
		                                 {
			StartCoroutine(SetupSkeleton(characterName, data.HeadBack, callback));
		}));
	}

	IEnumerator FindAnimationData(string mount, AnimationLoadedDelegate callback)
	{
		// A hit means the mount was already requested, though its bundle may still be loading.
		AnimationData foundData = animationData.Find(x => x.Name.Equals(mount));
		if (foundData == null)
		{
			if (AssetBundleManager.UseAssetBundles)
			{
				bool foundBundle = false;
				// Registering the placeholder before loading makes a second request for the same
				// mount take the waiting branch below rather than start a second bundle load.
				foundData = new AnimationData(mount, null, null, null, null);
				animationData.Add(foundData);
				// The name is lowercased, so mount "Horse" maps to bundle "skeletons/horse".
				string bundleName = "skeletons/" + mount.ToLower();
				BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache(bundleName, (name, asset) =>
				                                                            {
					if (asset != null)
					{
						OnLoadAnimation(name, asset, foundData, callback);
						foundBundle = true;
					}
				}, true, true);
				// foundBundle is only true here if LoadFromCache ran its callback before
				// returning; otherwise the bundle is fetched with LoadBundlesRoutine and this
				// coroutine waits for it.
				if (!foundBundle)
				{
					yield return StartCoroutine(BanditsSingleton<AssetBundleManager>.Instance.LoadBundlesRoutine(new List<string> { bundleName }, (name, asset) =>
					                                                                                             {
						OnLoadAnimation(name, asset, foundData, callback);
					}, null, true, false, true));
				}
			}
			else
			{
				SkeletonDataAsset BodyFront = Resources.Load("Mounts/" + mount + "/Animation/BodyFront", typeof(SkeletonDataAsset)) as SkeletonDataAsset;
				SkeletonDataAsset HeadFront = Resources.Load("Mounts/" + mount + "/Animation/HeadFront", typeof(SkeletonDataAsset)) as SkeletonDataAsset;
				SkeletonDataAsset BodyBack = Resources.Load("Mounts/" + mount + "/Animation/BodyBack", typeof(SkeletonDataAsset)) as SkeletonDataAsset;
				SkeletonDataAsset HeadBack = Resources.Load("Mounts/" + mount + "/Animation/HeadBack", typeof(SkeletonDataAsset)) as SkeletonDataAsset;
				// Only the first missing asset is logged; in that case nothing is cached and the
				// callback receives null.
				if (BodyFront == null)
					DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load BodyFront animation data for " + mount + ".");
				else if (HeadFront == null)
					DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load HeadFront animation data for " + mount + ".");
				else if (BodyBack == null)
					DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load BodyBack animation data for " + mount + ".");
				else if (HeadBack == null)
					DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load HeadBack animation data for " + mount + ".");
				else
				{
					foundData = new AnimationData(mount, BodyFront, HeadFront, BodyBack, HeadBack);
					animationData.Add(foundData);
				}
				callback(foundData);
			}
		}
		else
		{
			// Polls one frame at a time until the load that created this entry has filled all four
			// skeletons.
			while (foundData.BodyFront == null || foundData.BodyBack == null || foundData.HeadFront == null || foundData.HeadBack == null)
				yield return null;
			callback(foundData);
		}
	}

	/// <summary>
	/// Fills the placeholder entry in place only when the bundle holds all four skeletons;
	/// otherwise the entry keeps its null fields, yet the callback is still called with it.
	/// </summary>
	void OnLoadAnimation(string bundleName, AssetBundle asset, AnimationData foundData, AnimationLoadedDelegate callback)
	{
		SkeletonDataAsset BodyFront = asset.LoadAsset<SkeletonDataAsset>("BodyFront");
		SkeletonDataAsset HeadFront = asset.LoadAsset<SkeletonDataAsset>("HeadFront");
		SkeletonDataAsset BodyBack = asset.LoadAsset<SkeletonDataAsset>("BodyBack");
		SkeletonDataAsset HeadBack = asset.LoadAsset<SkeletonDataAsset>("HeadBack");

		if (BodyFront == null)
			DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load BodyFront animation data for " + bundleName);
		else if (HeadFront == null)
			DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load HeadFront animation data for " + bundleName);
		else if (BodyBack == null)
			DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load BodyBack animation data for " + bundleName);
		else if (HeadBack == null)
			DisableLogging.Logger.LogError("MountAssetManager::FindAnimationData(string): Failed to load HeadBack animation data for " + bundleName);
		else
		{
			foundData.BodyFront = BodyFront;
			foundData.HeadFront = HeadFront;
			foundData.BodyBack = BodyBack;
			foundData.HeadBack = HeadBack;
		}
		callback(foundData);
	}

	/// <summary>
	/// Loads the prefab at Mounts/&lt;name&gt;/Atlas/&lt;name&gt; from Resources and caches it in
	/// assetCollections; returns null and caches nothing when the prefab is absent.
	/// </summary>
	protected override AssetCollection CreateSpriteCollection(string collectionName)
	{
		GameObject asset = Resources.Load("Mounts/" + collectionName + "/Atlas/" + collectionName) as GameObject;
		if (asset == null)
		{
			DisableLogging.Logger.LogError("MountAssetManager::CreateSpriteCollection(string): Failed to load sprite collection data for " + collectionName + ".");
			return null;
		}
		AssetCollection newAssetCollection = new AssetCollection(collectionName, asset.GetComponent<tk2dSpriteCollectionData>());
		assetCollections.Add(newAssetCollection);
		return newAssetCollection;
	}

	/// <summary>
	/// A cache hit calls back at once, in the same frame; a miss goes through LoadAsset, which does
	/// not add the result to assetCollections.
	/// </summary>
	public void FetchSpriteCollection(string collectionName, AssetBundleManager.SpriteCollectionLoadedDelegate callback)
	{
		AssetCollection assetCollection = assetCollections.Find( x => x.Name.Equals(collectionName));
		if (assetCollection == null)
		{
			StartCoroutine(LoadAsset(collectionName, (tk2dSpriteCollectionData data) =>
			                         {
				callback(data);
			}));
		}
		else
			callback(assetCollection.Data);
	}

	/// <summary>
	/// Both collection loads may finish in later frames, so the method waits until the skeleton
	/// holds at least two sprite collections before calling back.
	/// </summary>
	IEnumerator SetupSkeleton(string characterName, SkeletonDataAsset asset, SkeletonLoadedDelegate callback)
	{
		//Common sprite collection
		if (Common == null)
		{
			StartCoroutine(LoadAsset("Mount", (newData) =>
			                         {
				common = newData;
				// The Contains checks keep a collection from being added twice when several
				// requests share one skeleton asset.
				if (!asset.spriteCollections.Contains(Common))
					asset.spriteCollections.Add(Common);
			}));
		}
		else
		{
			if (!asset.spriteCollections.Contains(Common))
				asset.spriteCollections.Add(Common);
		}

		//Character sprite collection
		tk2dSpriteCollectionData data = null;
		AssetCollection assetCollection = assetCollections.Find( x => x.Name == characterName);
		if (assetCollection == null)
		{
			StartCoroutine(LoadAsset(characterName, (newData) =>
			                         {
				data = newData;
				// Another request may have registered the same data while this load was running,
				// so an entry is added only when none already holds it.
				if (!assetCollections.Exists( x => x.Data == data))
				{
					assetCollection = new AssetCollection(characterName, data);
					assetCollections.Add(assetCollection);
				}
				if (!asset.spriteCollections.Contains(data))
					asset.spriteCollections.Add(data);
			}));
		}
		else
		{
			data = assetCollection.Data;
			if (!asset.spriteCollections.Contains(data))
				asset.spriteCollections.Add(data);
		}
		
		while (asset.spriteCollections.Count < 2)
			yield return null;
		callback(asset);
	}

	/// <summary>
	/// With bundles, the bundle name is the lowercased name plus the manager's platform, e.g.
	/// "Horse" gives "mounts/horse." followed by AssetBundleManager's CurrentPlatform; the
	/// Resources path loads synchronously.
	/// </summary>
	IEnumerator LoadAsset(string characterName, AssetLoadedDelegate callback)
	{
		tk2dSpriteCollectionData data = null;
		if (AssetBundleManager.UseAssetBundles)
		{
			bool foundBundle = false;
			string bundleName = string.Format("mounts/{0}.{1}", characterName.ToLower(), BanditsSingleton<AssetBundleManager>.Instance.CurrentPlatform);
			BanditsSingleton<AssetBundleManager>.Instance.LoadFromCache(bundleName, (name, assetBundle) =>
			                                                            {
				if (assetBundle != null)
				{
					data = OnLoadAsset(characterName, assetBundle);
					foundBundle = true;
				}
			}, true, true);
			// As in FindAnimationData, this relies on LoadFromCache having called back before
			// returning when the bundle was cached.
			if (!foundBundle)
			{
				yield return StartCoroutine(BanditsSingleton<AssetBundleManager>.Instance.LoadBundlesRoutine(new List<string> { bundleName }, (name, asset) =>
				                                                                                             {
					data = OnLoadAsset(characterName, asset);
				}, null, true, false, true));
			}
		}
		else
		{
			GameObject asset = Resources.Load("Mounts/" + characterName + "/Atlas/" + characterName, typeof(GameObject)) as GameObject;
			data = asset.GetComponent<tk2dSpriteCollectionData>();
		}
		callback(data);
	}
	
	tk2dSpriteCollectionData OnLoadAsset(string characterName, AssetBundle assetBundle)
	{
		// The prefab inside the bundle is named "<name>@<tk2d platform>", e.g. "Horse@2x" after
		// PlatformManager has set tk2dSystem.CurrentPlatform to "2x".
		GameObject asset = assetBundle.LoadAsset<GameObject>(string.Format("{0}@{1}", characterName, tk2dSystem.CurrentPlatform));
		return asset.GetComponent<tk2dSpriteCollectionData>();
	}
	#endregion //Methods

	#region Classes

	/// <summary>
	/// Name is fixed at construction; the skeleton properties are settable so OnLoadAnimation can
	/// fill a placeholder entry after its bundle loads.
	/// </summary>
	class AnimationData
	{
		public AnimationData(string name, SkeletonDataAsset bodyFront, SkeletonDataAsset headFront, SkeletonDataAsset bodyBack, SkeletonDataAsset headBack)
		{
			Name = name;
			BodyFront = bodyFront;
			HeadFront = headFront;
			BodyBack = bodyBack;
			HeadBack = headBack;
		}

		public string Name { get; private set; }
		public SkeletonDataAsset BodyFront { get; set; }
		public SkeletonDataAsset HeadFront { get; set; }
		public SkeletonDataAsset BodyBack { get; set; }
		public SkeletonDataAsset HeadBack { get; set; }
	}

	#endregion //Classes
}
