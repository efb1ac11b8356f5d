using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the asset managers: keeps the sprite collections loaded by name, creating each on first use.
/// </summary>
public abstract class AssetManager<T> : BanditsSingleton<T> where T : AssetManager<T>
{
    #region Nested Classes
    public class AssetCollection
    {
        public AssetCollection(string name, tk2dSpriteCollectionData data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; private set; }
        public tk2dSpriteCollectionData Data { get; private set; }
    }
    #endregion

    #region Protected Members
    protected List<AssetCollection> assetCollections = new List<AssetCollection>();
    #endregion

    #region Public Methods
    /// <summary>
    /// Finds the named sprite collection, loading it if it isn't yet.
    /// </summary>
    public tk2dSpriteCollectionData DataForName(string collectionName)
    {
        AssetCollection collection = assetCollections.Find(x => x.Name == collectionName);
        if (collection == null)
        {
            collection = CreateSpriteCollection(collectionName);
        }

        return (collection != null) ? collection.Data : null;
    }
    #endregion

    #region Protected Methods
    protected abstract AssetCollection CreateSpriteCollection(string collectionName);
    #endregion
}
