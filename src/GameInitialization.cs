/*
 * Loads game data, localization and the player profile at startup, then marks the game ready.
 * Start runs a one-time pre-initialization. In the editor with a campaign or debug setup that does
 * not use the server, it then loads bundled data and the local profile. Otherwise it logs in
 * through a coroutine whose nested server callbacks check cache and data versions, verify a
 * checksum over the game data, load localization, resolve pending discard repeats and apply the
 * server profile. Both paths run ProcessVersionChanges and then PostDeserialization, which sets
 * CurrentState to Complete, raises OnInitializationComplete and starts asset downloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using I2.Loc;

using NORBERIO;
using NORBERIO.Network;
using NORBERIO.Advertising;
using Logger = DisableLogging.Logger;

/// <summary>
/// Singleton component that owns the startup sequence; it holds the snapshot profile and cache flag
/// that the login callbacks and the version migration read.
/// </summary>
public class GameInitialization : BanditsSingleton<GameInitialization>
{
    #region Public Delegates
    /// <summary>
    /// Parameterless signature used by OnInitializationComplete.
    /// </summary>
    public delegate void GameInitializationDelegate();
    #endregion

    #region Public Events
    /// <summary>
    /// Raised once from PostDeserialization, after CurrentState is Complete and the profile-loaded
    /// handlers have run; a handler added later is not called for that run.
    /// </summary>
    public event GameInitializationDelegate OnInitializationComplete;
    #endregion

    #region Public Enums
    /// <summary>
    /// On the server path CurrentState moves None, Initialization, Login and then Complete. On the
    /// editor local paths it goes straight from None to Complete.
    /// </summary>
    public enum State
    {
        None,
        Initialization,
        Login,
        Download,
        Complete,
    };
    #endregion

    #region Private Constants
    private const int MaxAttempts = 5;
    #endregion

    #region Private Members
    /// <summary>
    /// Set on the first PreInitialization call, so the manager setup and the profile snapshot run
    /// at most once per instance.
    /// </summary>
    private bool preInitializationComplete;
    /// <summary>
    /// True when this login raised the stored cache_version and cleaned the cache.
    /// ProcessVersionChanges reads it so it does not schedule a second cache clean for the same
    /// launch.
    /// </summary>
    private bool cacheReset;

    /// <summary>
    /// Snapshot of the profile data taken before the cached profile is loaded. After a successful
    /// login it is copied back into the profile, before the server profile is applied on top.
    /// </summary>
    private PlayerProfile defaultProfile;
    #endregion

    #region Public Properties

    /// <summary>
    /// Written only by this class: in BeginInitialization, AttemptLogin and PostDeserialization.
    /// </summary>
    public State CurrentState
    {
        get;
        private set;
    }
    #endregion
    #region Lifecycle

    /// <summary>
    /// Runs the base singleton setup first, then caps the frame rate at 30 and keeps the screen
    /// from sleeping for the whole session.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Pre-initialization always runs first, so the profile snapshot exists before any load path.
    /// Outside the editor, the game always logs in to the server.
    /// </summary>
    private void Start()
    {
        PreInitialization();

        if (Application.isEditor)
        {
            // The campaign editor takes precedence over the debug profile. It opens the campaign
            // scene and uses only bundled data and the local profile.
            if (CampaignEditorManager.Initialized)
            {
                SceneManager.Instance.ShowSplashScene("CampaignScene");
                StartAnalytics();
                LoadLocalData();
                LoadLocalProfile();
            }
            else if (DebugProfile.Initialized)
            {
                // A debug profile set to use the server follows the same login path as a build.
                if (DebugProfile.Instance.UseServer)
                {
                    BeginInitialization();
                }
                else
                {
                    // Without the server, the debug profile may name a start scene. An empty or
                    // null name falls back to the town scene.
                    if (!string.IsNullOrEmpty(DebugProfile.Instance.GoToScene))
                        SceneManager.Instance.ShowSplashScene(DebugProfile.Instance.GoToScene);
                    else 
                        SceneManager.Instance.ShowSplashScene("TownScene");

                    // The order matters: data and localization must be parsed before the local
                    // profile load, because that load completes in HandleLoadComplete and then
                    // finishes initialization.
                    StartAnalytics();
                    LoadLocalData();
                    LoadLocalProfile();
                }
            }
        }
        else
        {
            BeginInitialization();
        }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// In debug builds the debug default profile is saved first. The snapshot is then cloned before
    /// LoadCachedProfile, so defaultProfile holds the profile as it was before cached data was
    /// applied.
    /// </summary>
    private void PreInitialization()
    {
        if (!preInitializationComplete)
        {
            preInitializationComplete = true;

            PurchaseManager.Instance.Setup();
            SocialDataManager.Instance.Setup();

            // Setup local profile
            if (Debug.isDebugBuild)
            {
                DebugProfile.Instance.SaveDefaultProfile();
            }

            defaultProfile = PlayerManager.Instance.CloneFromProfileData();
            PlayerManager.Instance.LoadCachedProfile();
        }
    }

    /// <summary>
    /// Public entry to the server path. StartCoroutine runs AttemptLogin up to its first yield, so
    /// when no login is still processing, the login request is issued before the splash scene call
    /// below.
    /// </summary>
    public void BeginInitialization()
    {
        CurrentState = State.Initialization;
        StartCoroutine(AttemptLogin());

        SceneManager.Instance.ShowSplashScene("TownScene");
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Waits for the login manager, then sends the mobile login. All further startup work happens
    /// inside the response callback and the callbacks nested in it.
    /// </summary>
    private IEnumerator AttemptLogin()
    {
        CurrentState = State.Login;

        // Polls once per frame, with no timeout, while the login status is Processing.
        while (KongregateManager.Instance.CurrentStatus == KongregateManager.LoginStatus.Processing)
        {
            yield return null;
        }

        SceneManager.Instance.SetPreLoadingProgress(0.1f);

        // Every step below depends on the login response. Any failure ends in a logout with an
        // error, and CurrentState stays Login.
        LGServerCommunication.Instance.LoginWithMobile((loginResponse) =>
        {
            if (loginResponse.Success)
            {
                // Analytics can track players now
                StartAnalytics();

                SceneManager.Instance.SetPreLoadingProgress(0.11f);

                // Check server caches
                cacheReset = false;
                // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch with a server
                // cache_version above 0 also cleans the cache. For example, stored 3 and server 4
                // stores 4, cleans the cache and sets cacheReset.
                if (PlayerPrefs.GetInt("cache_version") < (int)loginResponse.Object["cache_version"])
                {
                    cacheReset = true;
                    PlayerPrefs.SetInt("cache_version", (int)loginResponse.Object["cache_version"]);
                    PlayerPrefs.Save();

                    // Clears the Unity asset bundle cache, so bundles are fetched again against
                    // the manifest loaded next.
                    Caching.CleanCache();
                }

                // Load all asset bundle data
                AssetBundleManager.Instance.LoadManifest();

                // Initializations
                LGSupersonicManager.Instance.InitializeInterstitials(LGServerCommunication.Instance.AccountID.ToString());
                // Both ad types are initialized with the server account ID as the user identifier.
                LGSupersonicManager.Instance.InitializeRewardedVideos(LGServerCommunication.Instance.AccountID.ToString());

                SceneManager.Instance.SetPreLoadingProgress(0.12f);

                // Update server time/version
                Hashtable serverInfo = loginResponse.Object["server_info"] as Hashtable;
                // server_time is passed as an int. The version is read as a float and stored as
                // its string form.
                GameManager.Instance.UpdateGameTime((int)serverInfo["server_time"]);
                PlayerManager.Instance.ServerVersion = ((float)serverInfo["version"]).ToString();

                SceneManager.Instance.SetPreLoadingProgress(0.13f);

                // Parse game data
                if (DebugProfile.Instance.EnableServerData)
                {
                    // The ordinal SortedDictionary gives a fixed, culture-independent key order.
                    // Hashtable enumeration order is not defined, so the checksum string would
                    // otherwise depend on that order.
                    SortedDictionary<string, object> gameData = new SortedDictionary<string, object>(StringComparer.Ordinal);
                    string dataChecksum = string.Empty;

                    Hashtable gameDataHash = null;

                    // Cached game data is reused when the stored data_version is at least the
                    // server's: stored 7 and server 7 reads PlayerPrefs. A lower stored version,
                    // including a missing key read as 0, stores the response data and version and
                    // uses the response directly.
                    if (PlayerPrefs.GetInt("data_version") >= (int)loginResponse.Object["data_version"])
                    {
                        gameDataHash = JSON.JsonDecode(PlayerPrefs.GetString("game_data")) as Hashtable;
                    }
                    else
                    {
                        PlayerPrefs.SetString("game_data", JSON.JsonEncode(loginResponse.Object["game_data"]));
                        PlayerPrefs.SetInt("data_version", (int)loginResponse.Object["data_version"]);
                        PlayerPrefs.Save();

                        gameDataHash = loginResponse.Object["game_data"] as Hashtable;
                    }

                    foreach (string key in gameDataHash.Keys)
                    {
                        gameData.Add(key, gameDataHash[key]);
                    }

                    // Concatenates the ToString of each value in key order. The values are the
                    // Base64 strings that ParseServerData decodes later.
                    foreach (string key in gameData.Keys)
                    {
                        dataChecksum += gameData[key].ToString();
                    }

                    // Salt parts go through GeneralUtils.Reverse before they are appended. The
                    // salt must match whatever the server used to compute its checksum.
                    dataChecksum += GeneralUtils.Reverse(GeneralUtils.Reverse("CHECKSUM_SALT_PART_1"));
                    dataChecksum += GeneralUtils.Reverse("CHECKSUM_SALT_PART_2");
                    dataChecksum += GeneralUtils.Reverse(GeneralUtils.Reverse("CHECKSUM_SALT_PART_3"));

                    // The SHA1 hash of the salted string is compared with the response's checksum.
                    // Equals(object) matches only if that value is a string with identical text.
                    dataChecksum = GeneralUtils.SHA1Hash(dataChecksum);

                    if (dataChecksum.Equals(loginResponse.Object["checksum"]))
                    {
                        // Data is parsed only after the checksum matches. A mismatch logs out and
                        // returns, so localization, notifications and the profile are never
                        // loaded.
                        LoadServerData(gameDataHash);
                    }
                    else
                    {
                        SceneManager.Instance.LogoutWithError("There was an error accessing your account. If this continues to occur, email us at support@studio.example", true);
                        return;
                    }
                }
                else
                {
                    // With server data disabled in the debug profile, the bundled CSV assets are
                    // parsed instead, and the checksum is not computed.
                    LoadLocalData();
                }

                // Set after login and data parsing, so the common properties and the session-start
                // event are sent once per successful login.
                KongregateAPI.GetAPI().Analytics.SetCommonProperties(KongregateManager.Instance.RetriveCommonProperties());
                KongregateManager.Instance.SendEvent("custom_session_starts", new Dictionary<string, object>());

                // Load localization data
                Hashtable localizationHash = null;

                // Localization is cached the same way as game data, under its own version key, and
                // is not covered by the checksum.
                if (PlayerPrefs.GetInt("localization_version") >= (int)loginResponse.Object["localization_version"])
                {
                    localizationHash = JSON.JsonDecode(PlayerPrefs.GetString("localization")) as Hashtable;
                }
                else
                {
                    PlayerPrefs.SetString("localization", JSON.JsonEncode(loginResponse.Object["localization"]));
                    PlayerPrefs.SetInt("localization_version", (int)loginResponse.Object["localization_version"]);
                    PlayerPrefs.Save();

                    localizationHash = loginResponse.Object["localization"] as Hashtable;
                }

                Dictionary<string, string> newLocalization = new Dictionary<string, string>();
                // Each value is Base64 of UTF-8 text. The key loses ".csv", so "Popups.csv"
                // becomes "Popups", the same form LoadLocalLocalization uses from asset names.
                foreach (string key in localizationHash.Keys)
                {
                    // Decode it
                    byte[] encodedDataAsBytes = System.Convert.FromBase64String(localizationHash[key] as string);
                    String decodedLocalization = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);

                    newLocalization.Add(key.Replace(".csv", string.Empty), decodedLocalization);
                }

                LoadLocalization(newLocalization);

                SceneManager.Instance.SetPreLoadingProgress(0.15f);

                // Schedule notification for wanted season updates
                int season_start = PvPDataManager.Instance.CurrentSeason.StartTime;
                int season_end = season_start + PvPDataManager.Instance.CurrentSeason.Length;
                int time_to_season_end = season_end - GameManager.Instance.CurrentTime;

                LGNotificationManager.Instance.ScheduleNotification("A new Wanted season has begun!", time_to_season_end);
                // Resets the profile data to the pre-cache snapshot, so fields missing from the
                // server profile keep default values instead of stale cached ones.
                PlayerManager.Instance.CloneToProfileData(defaultProfile);
                PlayerManager.Instance.EnableSave = PlayerManager.Instance.EnableSave;

                // A null response means nothing was pending, so the profile sent with login is
                // still current. After successfully processed repeats, that profile may be
                // outdated, so a fresh one is fetched. A failure in either request logs out with
                // an error.
                LGServerCommunication.Instance.ProcessPendingDiscardRepeats((LGServerCommunication.LGResponse serverResponse) =>
                {
                    SceneManager.Instance.SetPreLoadingProgress(0.2f);

                    if (serverResponse == null)
                    {
                        // No pending discard repeats
                        string profileData = loginResponse.Object["player_profile"] as string;
                        PostLogin(profileData);
                    }
                    else if (serverResponse.Success)
                    {
                        // Pending discard repeats success; we need to manually retrieve the profile
                        LGServerCommunication.Instance.GetProfile((getProfileResponse) =>
                        {
                            if (getProfileResponse.Success)
                            {
                                string profileData = getProfileResponse.Object["data"] as string;
                                PostLogin(profileData);
                            }
                            else
                            {
                                HandleInitializationError(I2.Loc.ScriptLocalization.Popups.CannotConnectServer);
                            }
                        });
                    }
                    else
                    {
                        HandleInitializationError(I2.Loc.ScriptLocalization.Popups.CannotConnectServer);
                    }
                });
            }
            else
            {
                HandleInitializationError(I2.Loc.ScriptLocalization.Popups.CannotConnectServer);
            }
        });
    }

    /// <summary>
    /// Profiles arrive either as Base64 of CLZF2-compressed text or as plain JSON. Any exception
    /// during decoding or decompression falls back to parsing the raw string. Only if
    /// ProcessVersionChanges returns true does it finish initialization, stamp the current client
    /// version, save and retry pending purchases. The progress value is set in both cases.
    /// </summary>
    private void PostLogin(string profileDataRaw)
    {
        string profileData = null;
        try
        {
            string encoded = profileDataRaw;
            Byte[] bytes = Convert.FromBase64String(encoded);
            byte[] decompressed = CLZF2.Decompress(bytes);

            profileData = System.Text.Encoding.Default.GetString(decompressed);
        }
        catch (Exception)
        {
            profileData = profileDataRaw;
        }
        
        
        Hashtable profileDataHash = JSON.JsonDecode(profileData) as Hashtable;

        PlayerManager.Instance.ApplyToProfileData(profileDataHash);

        // A false return means the profile was replaced and a logout is already under way, so
        // completion, saving and purchase processing are skipped.
        if (ProcessVersionChanges())
        {
            PostDeserialization();

            PlayerManager.Instance.ProfileData.ClientVersion = GameManager.ClientVersion;
            PlayerManager.Instance.Save();

            PurchaseManager.Instance.AttemptProcessPendingPurchases();
        }

        SceneManager.Instance.SetPreLoadingProgress(0.3f);
    }

    /// <summary>
    /// Compares the profile's stored ClientVersion with the running client's. The migration
    /// branches form one else-if chain, so at most one of them runs per load. It returns false only
    /// when the profile is reset and the player logged out, and true otherwise.
    /// </summary>
    private bool ProcessVersionChanges()
    {
        // Check client version changes
        if (!cacheReset
            && GameManager.ClientVersion > PlayerManager.Instance.ProfileData.ClientVersion)
        {
            PlayerPrefs.SetInt("cache_version", 0);
            PlayerPrefs.Save();
        }

        // Applies only to a profile that has never stored a version, running on client 25000.
        if (PlayerManager.Instance.ProfileData.ClientVersion == 0 && GameManager.ClientVersion == 25000)
        {
            string storyEx = PlayerManager.Instance.ProfileData.TownProfile.TownStoryEx;
            // Profiles at story step "1A" through "7A" are replaced with the debug default
            // profile, stamped, force-saved and logged out, and false is returned so PostLogin
            // skips completion.
            if (storyEx.Equals("1A") || storyEx.Equals("2A") || storyEx.Equals("3A") || storyEx.Equals("4A") || storyEx.Equals("5A") || storyEx.Equals("6A") || storyEx.Equals("7A"))
            {
                PlayerManager.Instance.ProfileData = GeneralUtils.Clone<PlayerProfile>(DebugProfile.Instance.DefaultProfile);
                PlayerManager.Instance.ProfileData.ClientVersion = GameManager.ClientVersion;
                PlayerManager.Instance.EnableSave = PlayerManager.Instance.EnableSave;
                PlayerManager.Instance.HandleProfileLoaded();
                PlayerManager.Instance.ForceSave();
                SceneManager.Instance.LogoutWithoutError();

                return false;
            }
            else if (!storyEx.Equals("0A"))
            {
                PlayerManager.TransactionRecord divineStoneTransactionRecord = new PlayerManager.TransactionRecord("Beta Gift", "Beta Gift", PlayerManager.TransactionRecord.AcquireType.Earned, true);
                PlayerManager.Instance.AddResource(ResourceDataManager.Instance.GoldID, 200, divineStoneTransactionRecord, "Beta Gift", OverflowType.Inbox);

                PlayerManager.TransactionRecord particleTransactionRecord = new PlayerManager.TransactionRecord("Beta Gift", "Beta Gift", PlayerManager.TransactionRecord.AcquireType.Earned, true);
                PlayerManager.Instance.AddResource(ResourceDataManager.Instance.EssenceID, 300, particleTransactionRecord, "Beta Gift", OverflowType.Inbox);
            }
        }
        else if (PlayerManager.Instance.ProfileData.ClientVersion < 1002000 && GameManager.ClientVersion >= 1002000
            && PlayerManager.Instance.ProfileData.TownProfile.Windmill.BuildingRank > 0)
        {
            PlayerManager.TransactionRecord windmillRefundTransationRecord = new PlayerManager.TransactionRecord("Windmill Refund", "Windmill Refund", PlayerManager.TransactionRecord.AcquireType.Earned, true);
            PlayerManager.Instance.AddResource(ResourceDataManager.Instance.GoldID, 1100, windmillRefundTransationRecord, "Windmill Refund", OverflowType.Inbox);
        }
        else if (PlayerManager.Instance.ProfileData.ClientVersion < 1003000)
        {
            string storyEx = PlayerManager.Instance.ProfileData.TownProfile.TownStoryEx;
            if (!(storyEx.Equals("0A") || storyEx.Equals("1A") || storyEx.Equals("2A") || storyEx.Equals("3A")))
            {
                PlayerManager.Instance.CompleteTutorial();
            }
        }
        // Mastery rewards fix
        else if (PlayerManager.Instance.ProfileData.ClientVersion == 1003000 && GameManager.ClientVersion > 1003000)
        {
            for (int i = 0; i < ZoneDataManager.Instance.ParsedZones.Count; i++)
            {
                ZoneDataManager.ZoneData zoneData = ZoneDataManager.Instance.ParsedZones[i];

                if (zoneData.ZoneType == ZoneDataManager.ZoneType.Campaign)
                {
                    if (zoneData.Zone.Equals("Zone1") || zoneData.Zone.Equals("Zone2") || zoneData.Zone.Equals("Zone3")
                        || zoneData.Zone.Equals("Zone4") || zoneData.Zone.Equals("Zone5") || zoneData.Zone.Equals("Zone6"))
                    {
                        int unclaimed = PlayerManager.Instance.CalculateMasteryRewardsLeft(zoneData.ID, ZoneDataManager.Mastery.Silver);
                        unclaimed += PlayerManager.Instance.CalculateMasteryRewardsLeft(zoneData.ID, ZoneDataManager.Mastery.Gold);
                        unclaimed += PlayerManager.Instance.CalculateMasteryRewardsLeft(zoneData.ID, ZoneDataManager.Mastery.Champion);

                        if (unclaimed == 0)
                        {
                            // Give mastery grand prize
                            PlayerManager.TransactionRecord transaction = new PlayerManager.TransactionRecord("Receive Mastery Grand Prize", "Area Complete", PlayerManager.TransactionRecord.AcquireType.Earned, true);
                            zoneData.Reward.DeliverReward(transaction, zoneData.LocalizedName);
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The order is significant. Profile-loaded handlers run before the completion event, so
    /// listeners see the loaded profile. State is Complete before listeners run. Queued requests
    /// are sent only after that. The splash screen closes before the asset download coroutine
    /// starts on this object.
    /// </summary>
    private void PostDeserialization()
    {
        Logger.Log("GameInitialization: Post-deserialization.");

        Logger.Log("GameInitialization: Initialization complete.");

        PlayerManager.Instance.HandleProfileLoaded();
        GameManager.Instance.ClearFlags();
        GameManager.Instance.DuelsPlayed = 0;
        
        CurrentState = State.Complete;
        if (OnInitializationComplete != null)
        {
            OnInitializationComplete();
        }

        LGServerCommunication.Instance.ProcessPendingQueuedRequest();

        if (CampaignEditorManager.Initialized)
        {
            CampaignEditorManager.Instance.LoadCampaign();
        }

        SceneManager.Instance.FinishSplashScreen();

        StartCoroutine(AssetBundleManager.Instance.DownloadAssetsRoutine());
    }

    /// <summary>
    /// Falls back to bundled data when any server file is missing. LoadLocalData then calls every
    /// manager's ParseServer again with bundled text, including managers already given server text.
    /// </summary>
    private void LoadServerData(Hashtable serverGameData)
    {
        Logger.Log("GameInitialization: Server game data initialization.");

        // Local data still fills in for when something is missing or deprecated
        if (!ParseAllServerData(serverGameData))
        {
            LoadLocalData();
        }
    }

    /// <summary>
    /// Parses each manager in a fixed order. It returns false at the first missing file; managers
    /// earlier in the order have already parsed their server text by then. Grouped files are
    /// combined with &amp;&amp;, so a group's manager is called only when all its files are
    /// present.
    /// </summary>
    private bool ParseAllServerData(Hashtable serverGameData)
    {
        // Validation Data
        string validationData;
        if (ParseServerData(out validationData, serverGameData, "Validation.csv"))
        {
            ValidationDataManager.Instance.ParseServer(new List<string>() { validationData });
        }
        else { return false; }

        // General Data
        string generalData;
        if (ParseServerData(out generalData, serverGameData, "General.csv"))
        {
            GeneralDataManager.Instance.ParseServer(generalData);
        }
        else { return false; }

        // Equation Data
        string equationData;
        if (ParseServerData(out equationData, serverGameData, "Equations.csv"))
        {
            EquationDataManager.Instance.ParseServer(equationData);
        }
        else { return false; }

        // GameModifier Data
        string gameModifierData;
        if (ParseServerData(out gameModifierData, serverGameData, "GameModifiers.csv"))
        {
            GameModifierDataManager.Instance.ParseServer(gameModifierData);
        }
        else { return false; }

        // Resource Data
        string resourceData;
        if (ParseServerData(out resourceData, serverGameData, "Resources.csv"))
        {
            ResourceDataManager.Instance.ParseServer(resourceData);
        }
        else { return false; }

        // Character Data
        string factionData;
        string characterData;
        string classData;
        string heroData;
        string castableData;
        string abilityData;
        string effectData;
        // Short-circuit evaluation stops at the first missing name. For example, if "Faction.csv"
        // is absent, no character file is read and the method returns false.
        if (ParseServerData(out factionData, serverGameData, "Faction.csv")
            && ParseServerData(out characterData, serverGameData, "Characters.csv")
            && ParseServerData(out classData, serverGameData, "Classes.csv")
            && ParseServerData(out heroData, serverGameData, "Heroes.csv")
            && ParseServerData(out castableData, serverGameData, "Castables.csv")
            && ParseServerData(out abilityData, serverGameData, "Abilities.csv")
            && ParseServerData(out effectData, serverGameData, "Effects.csv"))
        {
            CharacterDataManager.Instance.ParseServer(factionData, characterData, classData, heroData, castableData, abilityData, effectData);
        }
        else { return false; }

        // Equipment Data
        string modifierData;
        string templateData;
        string itemData;
        if (ParseServerData(out modifierData, serverGameData, "EquipmentModifiers.csv")
            && ParseServerData(out templateData, serverGameData, "EquipmentTemplates.csv")
            && ParseServerData(out itemData, serverGameData, "EquipmentItems.csv"))
        {
            EquipmentDataManager.Instance.ParseServer(modifierData, templateData, itemData);
        }
        else { return false; }

        // Item Data
        string itemsData;
        if (ParseServerData(out itemsData, serverGameData, "Items.csv"))
        {
            ItemDataManager.Instance.ParseServer(itemsData);
        }
        else { return false; }

        // Reward Data
        string rewardData;
        if (ParseServerData(out rewardData, serverGameData, "Rewards.csv"))
        {
            RewardDataManager.Instance.ParseServer(new List<string>() { rewardData });
        }
        else { return false; }

        // Building Data
        string buildingData;
        string upgradeData;
        if (ParseServerData(out buildingData, serverGameData, "Buildings.csv")
            && ParseServerData(out upgradeData, serverGameData, "Upgrades.csv"))
        {
            BuildingDataManager.Instance.ParseServer(buildingData, upgradeData);
        }
        else { return false; }

        // Town Data
        string townData;
        if (ParseServerData(out townData, serverGameData, "TownLevels.csv"))
        {
            TownDataManager.Instance.ParseServer(new List<string>() { townData });
        }
        else { return false; }

        // Market Data
        string inAppData;
        string heroMarketData;
        string resourceMarketData;
        if (ParseServerData(out inAppData, serverGameData, "InAppProducts.csv")
            && ParseServerData(out heroMarketData, serverGameData, "HeroProducts.csv")
            && ParseServerData(out resourceMarketData, serverGameData, "ResourceProducts.csv"))
        {
            MarketDataManager.Instance.ParseServer(inAppData, heroMarketData, resourceMarketData);
        }
        else { return false; }

        // Mount Data
        string mountData;
        if (ParseServerData(out mountData, serverGameData, "Mounts.csv"))
        {
            MountDataManager.Instance.ParseServer(mountData);
        }
        else { return false; }

        // Zone Data
        string zoneData;
        string regionData;
        string masteriesData;
        string treasuresData;
        string diggingData;
        if (ParseServerData(out zoneData, serverGameData, "Zones.csv")
            && ParseServerData(out regionData, serverGameData, "Regions.csv")
            && ParseServerData(out masteriesData, serverGameData, "Masteries.csv")
            && ParseServerData(out treasuresData, serverGameData, "Treasures.csv")
            && ParseServerData(out diggingData, serverGameData, "Digging.csv"))
        {
            ZoneDataManager.Instance.ParseServer(new List<string>() { zoneData, regionData, masteriesData, treasuresData, diggingData });
        }
        else { return false; }

        // Traveling Merchant
        string merchantData;
        if (ParseServerData(out merchantData, serverGameData, "TravellingMerchant.csv"))
        {
            TravelingMerchantDataManager.Instance.ParseServer(merchantData);
        }
        else { return false; }

        // Pvp Season/Rewards Data
        string seasonData;
        string pvpRewardData;
        if (ParseServerData(out seasonData, serverGameData, "PvPSeasons.csv")
            && ParseServerData(out pvpRewardData, serverGameData, "PvPRewards.csv"))
        {
            PvPDataManager.Instance.ParseServer(seasonData, pvpRewardData);
        }
        else { return false; }

        // Crafting Data
        string craftingData;
        if (ParseServerData(out craftingData, serverGameData, "Crafting.csv"))
        {
            CraftingDataManager.Instance.ParseServer(craftingData);
        }
        else { return false; }

        // Quest Data
        string questData;
        if (ParseServerData(out questData, serverGameData, "Quests.csv"))
        {
            QuestDataManager.Instance.ParseServer(questData);
        }
        else { return false; }

        // Duel Data
        string duelData;
        if (ParseServerData(out duelData, serverGameData, "Duel.csv"))
        {
            DuelDataManager.Instance.ParseServer(duelData);
        }
        else { return false; }

        // Dialogue Data
        string dialogueData;
        if (ParseServerData(out dialogueData, serverGameData, "Dialogue.csv"))
        {
            DialogueDataManager.Instance.ParseServer(dialogueData);
        }
        else { return false; }

        // News Data
        string newsData;
        if (ParseServerData(out newsData, serverGameData, "News.csv"))
        {
            NewsDataManager.Instance.ParseServer(new List<string>() { newsData });
        }
        else { return false; }

        // Asset Data
        string assetsData;
        if (ParseServerData(out assetsData, serverGameData, "Assets.csv"))
        {
            AssetDataManager.Instance.ParseServer(new List<string>() { assetsData });
        }
        else { return false; }

        // Bonus Data
        string bonusData;
        if (ParseServerData(out bonusData, serverGameData, "Bonuses.csv"))
        {
            BonusDataManager.Instance.ParseServer(new List<string>() { bonusData });
        }
        else { return false; }

        // Theater Data
        string theaterData;
        if (ParseServerData(out theaterData, serverGameData, "Theater.csv"))
        {
            TheaterDataManager.Instance.ParseServer(new List<string>() { theaterData });
        }
        else { return false; }

        // Social Data
        string socialData;
        if (ParseServerData(out socialData, serverGameData, "Social.csv"))
        {
            SocialDataManager.Instance.ParseServer(new List<string>() { socialData });
        }
        else { return false; }

        // Events Data
        string eventData;
        string eventChapterData;
        string eventRewardData;
        string eventGachaData;
        if (ParseServerData(out eventData, serverGameData, "Events.csv")
            && ParseServerData(out eventChapterData, serverGameData, "EventChapters.csv")
            && ParseServerData(out eventRewardData, serverGameData, "EventRewards.csv")
            && ParseServerData(out eventGachaData, serverGameData, "EventGachas.csv"))
        {
            EventDataManager.Instance.ParseServer(new List<string>() { eventData, eventChapterData, eventRewardData, eventGachaData });
        }
        else { return false; }

        // Obstacle Data
        string obstacleData;
        if (ParseServerData(out obstacleData, serverGameData, "Obstacles.csv"))
        {
            ObstacleDataManager.Instance.ParseServer(obstacleData);
        }
        else { return false; }

        // If we made it to here, it is okay to complete initialization
        return true;
    }

    /// <summary>
    /// Looks up the exact key, including ".csv", and returns the Base64-decoded UTF-8 text. A value
    /// that is not a string, or not valid Base64, makes Convert.FromBase64String throw, and this
    /// method does not catch the exception.
    /// </summary>
    private bool ParseServerData(out string parseResult, Hashtable serverGameData, string dataName)
    {
        parseResult = null;

        if (serverGameData.ContainsKey(dataName))
        {
            // Decode it
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(serverGameData[dataName] as string);
            parseResult = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Loads bundled localization first, then parses every manager from its assigned TextAssets in
    /// the same order as ParseAllServerData. The sixth character argument is CardCSV, in the
    /// position of "Abilities.csv".
    /// </summary>
    private void LoadLocalData()
    {
        Logger.Log("GameInitialization: Local game data initialization.");
        LoadLocalLocalization();

        // Validation Data
        {
            ValidationDataManager.Instance.ParseServer(new List<string>() { ValidationDataManager.Instance.Validation.text });
        }

        // General Data
        {
            GeneralDataManager.Instance.ParseServer(GeneralDataManager.Instance.GeneralCSV.text);
        }

        // Equation Data
        {
            EquationDataManager.Instance.ParseServer(EquationDataManager.Instance.EquationCSV.text);
        }

        // GameModifier Data
        {
            GameModifierDataManager.Instance.ParseServer(GameModifierDataManager.Instance.ModifierCSV.text);
        }

        // Resource Data
        {
            ResourceDataManager.Instance.ParseServer(ResourceDataManager.Instance.ResourceCSV.text);
        }

        // Character Data
        {
            CharacterDataManager.Instance.ParseServer(CharacterDataManager.Instance.FactionCSV.text, CharacterDataManager.Instance.CharacterCSV.text, CharacterDataManager.Instance.ClassCSV.text, CharacterDataManager.Instance.HeroCSV.text, CharacterDataManager.Instance.CastableCSV.text, CharacterDataManager.Instance.CardCSV.text, CharacterDataManager.Instance.EffectCSV.text);
        }

        // Equipment Data
        {
            EquipmentDataManager.Instance.ParseServer(EquipmentDataManager.Instance.ModifierCSV.text, EquipmentDataManager.Instance.TemplateCSV.text, EquipmentDataManager.Instance.ItemCSV.text);
        }

        // Item Data
        {
            ItemDataManager.Instance.ParseServer(ItemDataManager.Instance.ItemCSV.text);
        }

        // Reward Data
        {
            RewardDataManager.Instance.ParseServer(new List<string>() { RewardDataManager.Instance.Rewards.text });
        }

        // Building Data
        {
            BuildingDataManager.Instance.ParseServer(BuildingDataManager.Instance.BuildingCSV.text, BuildingDataManager.Instance.UpgradeCSV.text);
        }

        // Town Data
        {
            TownDataManager.Instance.ParseServer(new List<string>() { TownDataManager.Instance.TownLevels.text });
        }

        // Market Data
        {
            MarketDataManager.Instance.ParseServer(MarketDataManager.Instance.InAppCSV.text, MarketDataManager.Instance.HeroCSV.text, MarketDataManager.Instance.ResourceCSV.text);
        }

        // Mount Data
        {
            MountDataManager.Instance.ParseServer(MountDataManager.Instance.MountCSV.text);
        }

        // Zone Data
        {
            ZoneDataManager.Instance.ParseServer(new List<string>() { ZoneDataManager.Instance.Zones.text, ZoneDataManager.Instance.Regions.text, ZoneDataManager.Instance.Masteries.text, ZoneDataManager.Instance.Treasures.text, ZoneDataManager.Instance.Digging.text });
        }

        // Traveling Merchant Data
        {
            TravelingMerchantDataManager.Instance.ParseServer(TravelingMerchantDataManager.Instance.StoreCSV.text);
        }

        // Pvp Season/Rewards Data
        {
            PvPDataManager.Instance.ParseServer(PvPDataManager.Instance.SeasonCSV.text, PvPDataManager.Instance.RewardCSV.text);
        }

        // Crafting Data
        {
            CraftingDataManager.Instance.ParseServer(CraftingDataManager.Instance.CraftingCSV.text);
        }

        // Quest Data
        {
            QuestDataManager.Instance.ParseServer(QuestDataManager.Instance.QuestCSV.text);
        }

        // Duel Data
        {
            DuelDataManager.Instance.ParseServer(DuelDataManager.Instance.DuelCSV.text);
        }

        // Dialogue Data
        {
            DialogueDataManager.Instance.ParseServer(DialogueDataManager.Instance.DialogueCSV.text);
        }

        // News Data
        {
            NewsDataManager.Instance.ParseServer(new List<string>() { NewsDataManager.Instance.News.text });
        }

        // Asset Data
        {
            AssetDataManager.Instance.ParseServer(new List<string>() { AssetDataManager.Instance.Assets.text });
        }

        // Bonus Data
        {
            BonusDataManager.Instance.ParseServer(new List<string>() { BonusDataManager.Instance.Bonuses.text });
        }

        // Theater Data
        {
            TheaterDataManager.Instance.ParseServer(new List<string>() { TheaterDataManager.Instance.Theater.text });
        }

        // Social Data
        {
            SocialDataManager.Instance.ParseServer(new List<string>() { SocialDataManager.Instance.SocialText.text });
        }

        // Event Data
        {
            EventDataManager.Instance.ParseServer(new List<string>() { EventDataManager.Instance.Events.text, EventDataManager.Instance.Chapters.text, EventDataManager.Instance.Rewards.text, EventDataManager.Instance.Gachas.text });
        }

        // Obstacle Data
        {
            ObstacleDataManager.Instance.ParseServer(ObstacleDataManager.Instance.ObstacleCSV.text);
        }
    }

    /// <summary>
    /// Resources.LoadAll with the TextAsset type returns only text assets from
    /// Resources/Localization. Each asset name, without extension, becomes a key, so two assets
    /// with the same name make Dictionary.Add throw.
    /// </summary>
    private void LoadLocalLocalization()
    {
        // Load all local localization data
        UnityEngine.Object[] files = Resources.LoadAll("Localization", typeof(TextAsset));

        Dictionary<string, string> newLocalization = new Dictionary<string, string>();
        for (int i = 0; i < files.Length; i++)
        {
            TextAsset file = files[i] as TextAsset;
            newLocalization.Add(file.name, file.text);
        }

        LoadLocalization(newLocalization);
    }

    /// <summary>
    /// Subscribes before LoadLocal, so completion is handled even if LoadLocal finishes
    /// synchronously. The handler stays attached afterwards.
    /// </summary>
    private void LoadLocalProfile()
    {
        Logger.Log("GameInitialization: Local profile loading.");

        PlayerManager.Instance.OnLoadComplete += HandleLoadComplete;
        PlayerManager.Instance.LoadLocal();
    }
    #endregion

    #region Private Handlers
    /// <summary>
    /// Completion of the local path calls PostDeserialization whatever ProcessVersionChanges
    /// returns.
    /// </summary>
    private void HandleLoadComplete()
    {
        ProcessVersionChanges();
        PostDeserialization();
    }
    #endregion

    #region Error Handling
    /// <summary>
    /// Sends the player to logout with a fixed reconnect message.
    /// </summary>
    private void HandleInitializationError(string errorMessage)
    {
        SceneManager.Instance.LogoutWithError("Unable to reach the server at this time. Press the button below to reconnect.", true);
    }

    /// <summary>
    /// Called on the server path only after a successful login, and on the editor local paths
    /// before data loads.
    /// </summary>
    private void StartAnalytics()
    {
        KongregateAPI.GetAPI().Analytics.Start();
    }

    /// <summary>
    /// Uses the first global source whose asset GameObject has a LanguageSource, then stores the
    /// dictionary there and imports it. If no such source is found, the localization data is not
    /// applied.
    /// </summary>
    private void LoadLocalization(Dictionary<string, string> newLocalization)
    {
        // Cache all new data into the language sources
        LanguageSource source = null;
        foreach (string globalSource in LocalizationManager.GlobalSources)
        {
            GameObject assetGameObject = ResourceManager.pInstance.GetAsset<GameObject>(globalSource);
            source = (assetGameObject != null) ? assetGameObject.GetComponent<LanguageSource>() : null;

            if (source != null)
            {
                break;
            }
        }

        if (source != null)
        {
            source.SetNORBERIOLocalization(newLocalization);
            source.Import_NORBERIO();
        }
    }
    #endregion
}
