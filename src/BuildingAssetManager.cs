/*
 * Loads building skeleton animation assets from Resources by building name and caches each
 * successful load in a list for later lookups.
 */
using UnityEngine;
using System.Collections.Generic;
using DisableLogging;

public class BuildingAssetManager : AssetManager<BuildingAssetManager> {
	private class AnimationData {
		public AnimationData(string name, SkeletonDataAsset animationAsset) {
			Name = name;
			AnimationAsset = animationAsset;
		} // end AnimationData

		public string Name { get; private set; }

		public SkeletonDataAsset AnimationAsset { get; private set; }
	} // end AnimationData

	private List<AnimationData> buildingAnimationData = new List<AnimationData>();

	/// <summary>
	/// Searches the cache linearly by exact name. On a miss it loads from
	/// Buildings/&lt;name&gt;/Animation/&lt;name&gt;.
	/// </summary>
	public SkeletonDataAsset AnimationForName(string buildingName) {
		AnimationData animationData = buildingAnimationData.Find(x => x.Name.Equals(buildingName));
		
		if(animationData == null) {
			SkeletonDataAsset animationAsset = Resources.Load("Buildings/" + buildingName + "/Animation/" + buildingName, typeof(SkeletonDataAsset)) as SkeletonDataAsset;
			
			// Failed loads are logged and not cached, so every later call for that name retries
			// the load and logs again.
			if(animationAsset == null) {
				DisableLogging.Logger.LogError("BuildingAssetManager::FindAnimationData(string): Failed to load animation data for " + buildingName + "."); 

				return null;
			}
			else {
				animationData = new AnimationData(buildingName, animationAsset);
				buildingAnimationData.Add(animationData);
			}
		}
		
		return animationData.AnimationAsset;
	} // end AnimationForName

	/// <summary>
	/// Returns null for every collection name.
	/// </summary>
	protected override AssetCollection CreateSpriteCollection(string collectionName) {
		return null;
	} // end CreateSpriteCollection
} // end BuildingAssetManager
