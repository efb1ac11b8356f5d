/*
 * Loads Unity asset bundles for a singleton manager: it finds the manifest, then runs one
 * queue-driven coroutine that downloads or loads bundles in order, with their dependencies first.
 * LoadManifest must be called first. It sets the base path and starts LoadManifestAsync, and only
 * a successful manifest load starts the LoadBundleInternal worker loop. Callers either queue work
 * through LoadBundlesRoutine, which waits until each queued bundle's callback has fired, or call
 * LoadFromCache for a synchronous, cache-only load. Both paths share the BundleMetas dictionary
 * and the assetQueue list, which hold the same BundleMeta objects. Each bundle's lifetime is
 * reference-counted through LoadRequest and Unload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DisableLogging;
using NORBERIO;
using NORBERIO.Network;
using S13Audio;
using UnityEngine;
using Logger = DisableLogging.Logger;
    
public class AssetBundleManager : BanditsSingleton<AssetBundleManager>
{
    
    #region Private Sub Classes

    private enum BundleState
    {
        ToDownload,
        InCache,
        ToLoad,
        Loading,
        Loaded
    }

    /// <summary>
    /// Per-bundle record held both in BundleMetas and in assetQueue, so a state change made through
    /// one is seen through the other.
    /// </summary>
    private class BundleMeta
    {
        public BundleState State;
        public AssetBundle Asset;
        /// <summary>
        /// Request count, starting at 1. AddToQueue increments it for repeat requests, and Unload
        /// decrements it, dropping the bundle once it reaches zero.
        /// </summary>
        public int LoadRequest;
        /// <summary>
        /// A value of -1 disables the failure limit. Otherwise it is incremented on each retryable
        /// failure and compared against RetryMax.
        /// </summary>
        public int FailCount;
        public string BundleName;
        /// <summary>
        /// Multicast delegate, invoked once when the worker takes the entry off the queue, whether
        /// or not it loaded.
        /// </summary>
        public AssetBundleLoadedDelegate Callback;

        public BundleMeta(string name, BundleState state, int retry = -1, AssetBundleLoadedDelegate callback = null)
        {
            this.State = state;
            this.Asset = null;
            this.LoadRequest = 1;
            this.FailCount = retry;
            this.BundleName = name;
            this.Callback = callback;
        }
    }

    #endregion

    public delegate void SpriteCollectionLoadedDelegate(tk2dSpriteCollectionData data);
    public delegate void AssetBundleLoadedDelegate(string bundleName, AssetBundle assetBundle);

    /// <summary>
    /// Passed as the starting FailCount when progress is shown, so the first retryable failure
    /// makes it 11, which already exceeds this limit.
    /// </summary>
    private const int RetryMax = 10;
    private bool currentlyLoading;
    /// <summary>
    /// Ordered work list. The worker always processes index 0, and prepended entries jump ahead of
    /// everything already waiting.
    /// </summary>
    private List<BundleMeta> assetQueue;
    private Dictionary<string, BundleMeta> BundleMetas = new Dictionary<string, BundleMeta>();

    private string pathToBundles;
    private AssetBundleManifest manifest;
    private string platform;

    public string[] bundleVariants;
    public List<string> notify;
    public AssetBundleLoadedDelegate assetBundleLoaded;

    /// <summary>
    /// Compares the C# reference directly rather than using Unity's overloaded equality, so it
    /// turns true as soon as the manifest field is assigned.
    /// </summary>
    public bool isReady
    {
        get { return !ReferenceEquals(manifest, null); }
    }

    public static bool UseAssetBundles
    {
        get
        {
            return true;
        }
    }

    protected override void Init()
    {
        this.assetQueue = new List<BundleMeta>();
        // Used both as the folder segment of the bundle path and as the name of the manifest
        // bundle inside it.
        this.platform = "Android";
    }

    public void LoadManifest()
    {
        if (UseAssetBundles)
        {
            var debugProfile = BanditsSingleton<DebugProfile>.Instance;
            if (debugProfile.AssetBundles)
            {
                pathToBundles = LGSingleton<LGServerCommunication>.Instance.AssetURL;
            }
            else
            {
                var dataPath = Application.dataPath;
                pathToBundles = "file://" + dataPath.Substring(0, dataPath.IndexOf("Project/Assets")) + "AssetBundles/";
            }
            pathToBundles += "/" + platform + "/";
            StartCoroutine(LoadManifestAsync());
        }
    }

    /// <summary>
    /// Fetches the manifest bundle, pulls the AssetBundleManifest object out of it and unloads the
    /// container. On a request error it ends early, the manifest stays null, and every coroutine
    /// waiting on isReady keeps waiting.
    /// </summary>
    private IEnumerator LoadManifestAsync()
    {
        Logger.Log("Loading Manifest");
        currentlyLoading = true;
        using (var www = new WWW(pathToBundles + platform))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Logger.Log(www.error);
                yield break;
            }
            manifest = (AssetBundleManifest)www.assetBundle.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
            yield return null;
            // Unloading with false frees the bundle container but keeps objects already loaded
            // from it, so the manifest object stays usable.
            www.assetBundle.Unload(false);
        }
        if (!isReady)
        {
            Logger.Log("There was an error loading manifest");
        }
        else
        {
            Logger.Log("Manifest loaded successfully");
            // The worker loop is started only here, so nothing in assetQueue is processed until
            // the manifest has loaded.
            StartCoroutine(LoadBundleInternal());
        }
        currentlyLoading = false;
    }

    /// <summary>
    /// Maps the asset platform to a name suffix: HD gives "2x", SHD gives "4x", and any other value
    /// gives "1x".
    /// </summary>
    public string CurrentPlatform
    {
        get
        {
            var platform = "1x";
            var assetPlatform = BanditsSingleton<PlatformManager>.Instance.CurrentPlatform;
            if (assetPlatform == PlatformManager.AssetPlatform.HD)
                platform = "2x";
            else if (assetPlatform == PlatformManager.AssetPlatform.SHD)
                platform = "4x";
            return platform;
        }
    }

    /// <summary>
    /// Names without a dot count as shared by all platforms. With a dot, everything after the first
    /// dot must equal CurrentPlatform exactly. Under HD, "ui.2x" passes, "ui.1x" fails, and
    /// "ui.2x.hi" fails because its suffix is "2x.hi".
    /// </summary>
    public bool IsBundleInCurrentPlatform(string bundleName)
    {
        if (!AssetBundleManager.UseAssetBundles)
        {
            return false;
        }
        var index = bundleName.IndexOf('.');
        if (index != -1)
        {
            var bPlatformSpecific = bundleName.Substring(index + 1); // can't include the .
            if (!bPlatformSpecific.Equals(CurrentPlatform))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Expects the manifest to be loaded already; unlike the other lookups it does not wait for
    /// isReady.
    /// </summary>
    public bool Exists(string bundle)
    {
        return AssetBundleManager.UseAssetBundles
            ? manifest.GetAllAssetBundles().Contains(bundle)
            : false;
    }

    public void GetTotalAssetsInFolder(string folder, System.Action<int> callback)
    {
        if (!AssetBundleManager.UseAssetBundles)
        {
            callback(0);
            return;
        }
        StartCoroutine(WaitForManifest(folder, callback));
    }

    /// <summary>
    /// Polls each frame until the manifest exists, then counts manifest bundles whose names start
    /// with the folder prefix and belong to the current platform. The callback runs exactly once.
    /// </summary>
    private IEnumerator WaitForManifest(string folder, System.Action<int> callback)
    {
        while (manifest == null)
            yield return null;
        var counter = 0;
        var bundles = manifest.GetAllAssetBundles();
        foreach (var bundleName in bundles)
        {
            if (bundleName.StartsWith(folder) && IsBundleInCurrentPlatform(bundleName))
                counter++;
        }
        callback(counter);
    }

    /// <summary>
    /// Requires both the Loaded state and a non-null bundle, so InCache entries and failed loads
    /// report false.
    /// </summary>
    public bool IsBundleLoaded(string bundleName)
    {
        if (!AssetBundleManager.UseAssetBundles)
        {
            return false;
        }
        if (BundleMetas.ContainsKey(bundleName))
        {
            var meta = BundleMetas[bundleName];
            return meta.State == BundleState.Loaded && meta.Asset != null;
        }
        return false;
    }

    /// <summary>
    /// Returns null for bundles that are not loaded instead of loading them on demand.
    /// </summary>
    public T GetAssetFromBundle<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        if (!AssetBundleManager.UseAssetBundles)
        {
            return default(T);
        }
        if (!IsBundleLoaded(bundleName))
        {
            return default(T);
        }
        return BundleMetas[bundleName].Asset.LoadAsset<T>(assetName);
    }

    /// <summary>
    /// Reference-counted release. With two outstanding requests, the first call only lowers
    /// LoadRequest to 1, and the second unloads with false and forgets the meta, so the next
    /// request starts from a fresh record.
    /// </summary>
    public void Unload(string bundle)
    {
        if (AssetBundleManager.UseAssetBundles && BundleMetas.ContainsKey(bundle))
        {
            var meta = BundleMetas[bundle];
            meta.LoadRequest--;
            if (meta.LoadRequest <= 0)
            {
                if (meta.Asset != null)
                {
                    meta.Asset.Unload(false);
                }
                BundleMetas.Remove(bundle);
            }
        }
    }

    private BundleMeta FindMeta(string bundleName)
    {
        if (BundleMetas.ContainsKey(bundleName))
            return BundleMetas[bundleName];
        return null;
    }

    /// <summary>
    /// Drops bundles that are already loaded or belong to another platform. When load is false it
    /// also drops versions already in the cache, leaving only what still needs downloading.
    /// Duplicate names in the input are kept.
    /// </summary>
    private List<string> GetFilteredList(List<string> bundles, bool load)
    {
        var result = new List<string>();
        foreach (var bundle in bundles)
        {
            if (!IsBundleLoaded(bundle) && IsBundleInCurrentPlatform(bundle))
            {
                if (!load)
                {
                    var url = pathToBundles + bundle;
                    var hash = manifest.GetAssetBundleHash(bundle);
                    var isCached = Caching.IsVersionCached(url, hash);
                    if (!isCached)
                        result.Add(bundle);
                }
                else
                {
                    result.Add(bundle);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Synchronous path that only serves bundles whose exact manifest hash is already cached. The
    /// callback receives null when the manifest is missing, the version is not cached, or
    /// extraction fails. Its dependencies are loaded first with unload set to false, so they stay
    /// loaded after this call returns.
    /// </summary>
    public void LoadFromCache(string bundleName, AssetBundleLoadedDelegate callback, bool quiet = false, bool unload = true)
    {
        if (!AssetBundleManager.UseAssetBundles)
        {
            return;
        }
        if (manifest == null)
        {
            if (callback != null)
            {
                callback(bundleName, null);
            }
            return;
        }
        if (IsBundleLoaded(bundleName))
        {
            if (callback != null)
            {
                callback(bundleName, BundleMetas[bundleName].Asset);
            }
            return;
        }
        // Built the same way as the worker's URL, so the cache lookup uses the same URL and hash
        // pair.
        var url = string.Format("{0}{1}", pathToBundles, bundleName);
        var hash = manifest.GetAssetBundleHash(bundleName);
        AssetBundle result = null;
        var isCached = Caching.IsVersionCached(url, hash);
        if (isCached)
        {
            var dependencies = manifest.GetAllDependencies(bundleName);
            foreach (var dependency in dependencies)
            {
                this.LoadFromCache(dependency, null, quiet, false);
            }
            // A new record starts in ToLoad with LoadRequest 1. An existing record that is Loading
            // stays in the worker's queue untouched.
            var meta = FindMeta(bundleName);
            if (meta == null)
            {
                meta = new BundleMeta(bundleName, BundleState.ToLoad);
                BundleMetas.Add(bundleName, meta);
            }
            else
            if (meta.State == BundleState.Loading) { /*we keep it queud up*/}
            using (var www = WWW.LoadFromCacheOrDownload(url, hash))
            {
                // Reads the bundle immediately without yielding. This branch is only reached after
                // IsVersionCached reported this version present.
                result = www.assetBundle;
                if (result == null)
                {
                    // A null result for a bundle already recorded as loaded hands back the
                    // existing bundle instead of reporting an error.
                    if (IsBundleLoaded(bundleName))
                    {
                        if (callback != null)
                        {
                            callback(bundleName, BundleMetas[bundleName].Asset);
                        }
                    }
                    else 
                    {
                        if (!quiet)
                        {
                            Logger.LogError("LoadFromCache " + bundleName + " in cache but null. " + www.error);
                        }
                        if (callback != null)
                        {
                            callback(bundleName, result);
                        }
                    }
                }
                else
                {
                    meta.Asset = result;
                    meta.State = BundleState.Loaded;
                    if (callback != null)
                    {
                        callback(bundleName, result);
                    }
                    // With the default unload of true and a freshly created record, this drops
                    // LoadRequest from 1 to 0, unloads the bundle and removes the record. The
                    // callback therefore has to take what it needs during the call.
                    if (unload)
                    {
                        Unload(bundleName);
                    }
                }
            }
        }
        else
        {
            if (!quiet)
            {
                Logger.LogError("LoadFromCache " + bundleName + " not in cache");
            }
            if (callback != null)
            {
                callback(bundleName, result);
            }
        }
    }
    
    /// <summary>
    /// Waits for the manifest, fixes the asset size, then queues every manifest bundle for download
    /// only. Bundles whose names start with "main" are skipped unless the sprite platform is "1x".
    /// Each result is forwarded to the sound bank.
    /// </summary>
    public IEnumerator DownloadAssetsRoutine()
    {
        if (AssetBundleManager.UseAssetBundles)
        {
            while (!isReady)
                yield return null;
            BanditsSingleton<PlatformManager>.Instance.SetAssetPlatformSize();
            // Init Sound
            var bundles = manifest.GetAllAssetBundles().ToList();
            if (tk2dSystem.CurrentPlatform != "1x")
                bundles.RemoveAll(x => x.StartsWith("main"));
            // The arguments request download only, no progress bar and appending to the back of
            // the queue, so work that is already queued is not pushed back.
            yield return StartCoroutine(LoadBundlesRoutine(bundles, (name, data) =>
            {
                AudioManager.Instance.masterSoundBank.OnAudioLoad(name, data);
            }, null, false, false, false));
        }
    }
    
    /// <summary>
    /// Waits for the manifest and the cache, reports already-loaded bundles straight away, queues
    /// the rest and returns once every queued name has had its callback. onComplete is called only
    /// from the branch where asset bundles are off.
    /// </summary>
    public IEnumerator LoadBundlesRoutine(List<string> bundleNames, AssetBundleLoadedDelegate callback = null, Action onComplete = null, bool load = true, bool progress = false, bool prependQueue = true)
    {
        if (AssetBundleManager.UseAssetBundles)
        {
            while (!isReady)
            {
                yield return null;
            }
            while (!Caching.ready)
            {
                yield return null;
            }
            var count = 0;

            var queue = GetFilteredList(bundleNames, load);
            foreach (var bundle in bundleNames)
            {
                // Bundles that were filtered out because they are loaded get their callback now.
                // Those filtered out for another platform or for already being cached get no
                // callback at all.
                if (!queue.Contains(bundle) && callback != null && IsBundleLoaded(bundle))
                {
                    callback(bundle, BundleMetas[bundle].Asset);
                }
            }
            // The bar is shown only when there is something to fetch. With 4 queued bundles,
            // progress reads 0.75 after the third callback.
            if (progress && queue.Count > 0)
            {
                BanditsSingleton<SceneManager>.Instance.SetDownloadProgress(0f);
                BanditsSingleton<SceneManager>.Instance.ShowDownloadBar(true);
            }
            var total = queue.Count;
            // Progress mode passes RetryMax as the starting FailCount; otherwise -1 leaves retries
            // unlimited.
            AddToQueue(queue, load ? BundleState.ToLoad : BundleState.ToDownload, prependQueue, progress ? RetryMax : -1,
                  (name, asset) =>
                  {
                      if (callback != null)
                      {
                          try
                          {
                              callback(name, asset);
                          }
                          catch (Exception e)
                          {
                              Logger.LogError(e.ToString());
                          }
                      }
                      if (progress)
                      {
                          count++;
                          BanditsSingleton<SceneManager>.Instance.SetDownloadProgress(count / (float)total);
                      }
                      // Balances the request counted by AddToQueue, so the bundle is released
                      // after its callback unless other requests still hold it.
                      Unload(name);
                      // Removes every copy of the name, which lets the wait loop below finish even
                      // when the input listed a bundle twice.
                      queue.RemoveAll(x => x == name);
                  });
            // Ends only when each queued bundle's callback has run; a bundle the worker keeps
            // retrying holds this loop indefinitely.
            while (queue.Count > 0)
            {
                yield return null;
            }
            if (progress)
                BanditsSingleton<SceneManager>.Instance.ShowDownloadBar(false);
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Creates records for unknown names and queues them. Already-loaded names are left alone.
    /// Returns true when at least one entry was queued or re-queued. When prepending, each name is
    /// inserted at index 0, so [a, b] ends up with b ahead of a.
    /// </summary>
    private bool AddToQueue(List<string> bundleNames, BundleState state, bool prepend = true, int retry = -1, AssetBundleLoadedDelegate callback = null)
    {
        var notEmpty = false;
        foreach (var item in bundleNames)
        {
            var entry = FindMeta(item);
            if (entry == null)
            {
                entry = new BundleMeta(item, state, retry, callback);
                BundleMetas.Add(item, entry);
                if (prepend)
                {
                    assetQueue.Insert(0, entry);
                }
                else
                {
                    assetQueue.Add(entry);
                }
                notEmpty = true;
            }
            else
            if (!IsBundleLoaded(entry.BundleName))
            {
                // Raises the state but never lowers it, so a download-only request can be upgraded
                // to a load while an existing load request is never downgraded.
                if (entry.State < state)
                {
                    entry.State = state;
                }
                // Removing before adding keeps the same delegate instance from being attached
                // twice. Distinct lambdas from separate calls are both kept.
                entry.Callback -= callback;
                entry.Callback += callback;
                // Each repeat request adds a count that a matching Unload must later release.
                entry.LoadRequest++;
                if (prepend)
                {
                    assetQueue.Remove(entry);
                    assetQueue.Insert(0, entry);
                }
                else
                {
                    //retain position in queue
                    if (!assetQueue.Contains(entry))
                    {
                        assetQueue.Add(entry);
                    }
                }
                notEmpty = true;
            }
        }
        return notEmpty;
    }

    /// <summary>
    /// Worker that never exits. It idles one frame at a time while the queue is empty, otherwise it
    /// handles the head entry until the queue drains.
    /// </summary>
    private IEnumerator LoadBundleInternal()
    {
        while (!isReady)
        {
            yield return null;
        }
        while (!Caching.ready)
        {
            yield return null;
        }
        while (true)
        {
            if (assetQueue.Count == 0)
            {
                yield return null;
                continue;
            }
            while (assetQueue.Count > 0)
            {
                var meta = assetQueue[0];
                if (IsBundleInCurrentPlatform(meta.BundleName))
                {
                    if (!IsBundleLoaded(meta.BundleName))
                    {
                        var dependencies = manifest.GetAllDependencies(meta.BundleName)
                            .Where(d => IsBundleInCurrentPlatform(d) && (FindMeta(d) == null || FindMeta(d).State != BundleState.Loading)).ToArray();
                        // Queued dependencies go in front of the current head, and the loop
                        // restarts so they are handled first. Once all of them are loaded,
                        // AddToQueue returns false and the head proceeds.
                        if (AddToQueue(dependencies.ToList(), BundleState.ToLoad, true))
                        {
                            continue;
                        }
                        var url = pathToBundles + meta.BundleName;
                        var hash = manifest.GetAssetBundleHash(meta.BundleName);
                        var isCached = Caching.IsVersionCached(url, hash);
                        // A cached bundle that only needed downloading is skipped. Any bundle that
                        // is not cached, or that is marked ToLoad, gets a request.
                        if (!isCached || meta.State==BundleState.ToLoad)
                        {
                            meta.State = BundleState.Loading;
                            using (var www = WWW.LoadFromCacheOrDownload(url, hash))
                            {
                                // sometimes memory was released between the time it was downloaded and the content was extracted.
                                // wait until downloaded instead of waiting for data.
                                if (isCached)
                                    yield return www;
                                else
                                    while (!www.isDone)
                                        yield return null;

                                // "Not Found" and "couldn't open" errors are treated as final. Any
                                // other error resets the state to ToLoad and leaves the entry at
                                // the head, so it is retried on the next pass without firing its
                                // callback.
                                if (!string.IsNullOrEmpty(www.error))
                                {
                                    Logger.Log(meta.BundleName + " " + www.error);
                                    if (!IsBundleLoaded(meta.BundleName))
                                    {
                                        // if file not found, no need to download
                                        if (www.error.IndexOf("Not Found", StringComparison.OrdinalIgnoreCase) < 0 &&
                                            www.error.IndexOf("couldn't open", StringComparison.OrdinalIgnoreCase) < 0)
                                        {
                                            if (meta.State == BundleState.Loading)
                                            {
                                                meta.State = BundleState.ToLoad;
                                            }
                                            // Only a non-negative count advances. Exceeding
                                            // RetryMax triggers the logout, but the continue below
                                            // still keeps the entry queued.
                                            if (meta.FailCount >= 0)
                                            {
                                                meta.FailCount++;
                                                if (meta.FailCount > RetryMax)
                                                {
                                                    BanditsSingleton<SceneManager>.Instance.LogoutWithError("We're sorry, but Little Bandits is down for maintenance. Please check back again later.", false);
                                                }
                                            }
                                            continue;    //try this asset again
                                        }
                                        else
                                        {
                                            Logger.Log("Not found " + meta.BundleName);
                                        }
                                    }
                                    else
                                    {
                                        Logger.Log("Error but finished loading " + meta.BundleName);
                                    }
                                }
                                else
                                {
                                    meta.Asset = www.assetBundle;
                                    meta.State = BundleState.Loaded;
                                    Logger.Log("Finished loading " + meta.BundleName);
                                }
                            }
                        }
                        else
                        {
                            // Such entries reach their callback with a null bundle.
                            meta.State = BundleState.InCache;
                            Logger.Log("Already in cache, not loading " + meta.BundleName);
                        }
                    }
                    else
                    {
                        Logger.Log("Already loaded " + meta.BundleName);
                    }
                }
                else
                {
                    Logger.Log("Not current platform " + meta.BundleName);
                }
                // Every path that does not continue ends here. The entry leaves the queue and its
                // callback fires, even for final errors and other-platform names, with a bundle
                // that may be null.
                assetQueue.Remove(meta);
                if (meta.Callback != null)
                {
                    try
                    {
                        meta.Callback(meta.BundleName, meta.Asset);
                    }
                    catch (Exception e)
                    {
                        // Exceptions thrown by callbacks are logged so that one failing caller
                        // cannot stop the worker loop.
                        Logger.LogError(e.ToString());
                    }
                }
            }
        }
    }
}
