/*
 * Singleton component holding editor and debug-build toggles that the rest of the game reads
 * through its Use properties. On startup in the editor it forces a reload into SplashScene. Once
 * GameInitialization reports Complete, it can replace the player's profile with DebugProfileData.
 * In debug builds OnGUI draws an editor over the live profile and saves whenever a field changes.
 * The properties mostly honour their Enable flag only in the editor and return true in release
 * builds.
 */
using UnityEngine;
using Logger = DisableLogging.Logger;

public class DebugProfile : BanditsSingleton<DebugProfile>
{
    public bool EnableDebugProfile;
    public PlayerProfile DebugProfileData;
    public PlayerProfile DefaultProfile;

    public bool EnableDebugMenu;
    public GUIStyle DebugStyle;
    private DebugEdit debugEdit;

    public bool EnableServer;
    public bool EnableRegionProgress;
    public bool EnableTutorial;
    public bool EnableInAppPurchases;
    public bool EnableCampaignUnlock;
    public bool EnableAudio;
    public bool EnableServerData;
    public bool EnableChecksum;
    public bool EnableAssetBundles;

    public string GoToScene;

    protected override void Init()
    {
        base.Init();
        // Redirects an editor session started in any other scene to SplashScene.
        if (Application.isEditor && !Application.loadedLevelName.Equals("SplashScene"))
        {
            Application.LoadLevel("SplashScene");
        }
    }

    private void Start()
    {
        if (GameInitialization.Initialized)
        {
            if (GameInitialization.Instance.CurrentState == GameInitialization.State.Complete)
            {
                SetupDebugProfile();
            }
            else
            {
                // If initialization is still running, setup is deferred to the completion event;
                // if GameInitialization is not initialized at all, nothing is set up.
                GameInitialization.Instance.OnInitializationComplete += SetupDebugProfile;
            }
        }
    }

    private void SetupDebugProfile()
    {
        // Detaching here makes the handler run at most once; when it was called directly, removing
        // a delegate that is not attached has no effect.
        GameInitialization.Instance.OnInitializationComplete -= SetupDebugProfile;
        if (Application.isEditor && EnableDebugProfile)
        {
            PlayerManager.Instance.ProfileData = DebugProfileData;
            PlayerManager.Instance.EnableSave = PlayerManager.Instance.EnableSave;
            PlayerManager.Instance.HandleProfileLoaded();
        }
    }

    /// <summary>
    /// Takes a snapshot through GeneralUtils.Clone, which LoadDefaultProfile later restores.
    /// </summary>
    public void SaveDefaultProfile()
    {
        DefaultProfile = GeneralUtils.Clone(PlayerManager.Instance.ProfileData);
    }

    /// <summary>
    /// Swaps in a clone of the snapshot, runs the profile-loaded handling, forces a save and only
    /// then moves to TownScene.
    /// </summary>
    public void LoadDefaultProfile()
    {
        PlayerManager.Instance.ProfileData = GeneralUtils.Clone(DefaultProfile);
        PlayerManager.Instance.EnableSave = PlayerManager.Instance.EnableSave;
        PlayerManager.Instance.HandleProfileLoaded();
        PlayerManager.Instance.ForceSave();
        SceneManager.Instance.TransitionToScene("TownScene", false);
    }

    private void OnGUI()
    {
        if (Debug.isDebugBuild && EnableDebugMenu && GameInitialization.Initialized && PlayerManager.Initialized)
        {
            // With the server in use, the menu stays hidden until initialization is Complete.
            if (UseServer && GameInitialization.Instance.CurrentState != GameInitialization.State.Complete)
            {
                return;
            }
            if (debugEdit == null)
            {
                debugEdit = new DebugEdit();
            }
            // The menu covers the left three quarters of the screen and leaves 25 pixels free at
            // the bottom.
            var changed = debugEdit.DrawObject(PlayerManager.Instance.ProfileData, new Rect(0, 0, Screen.width*0.75f, Screen.height - 25), DebugStyle);
            if (changed)
            {
                // After any edit the profile is saved, and both XP and level change events are
                // raised.
                PlayerManager.Instance.Save();
                PlayerManager.Instance.InvokeXPChange();
                PlayerManager.Instance.InvokeLevelChange();
            }
        }
    }

    public void LoadProfile(string filename)
    {
        try
        {
            // Reads a serialized PlayerProfile from a TextAsset under Resources/Debug/Profile. A
            // missing asset or a failed deserialize lands in the catch, which only logs the error
            // and leaves the scene unchanged.
            var textAsset = Resources.Load("Debug/Profile/" + filename, typeof (TextAsset)) as TextAsset;
            var stream = new System.IO.MemoryStream(textAsset.bytes);
            var binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            PlayerManager.Instance.ProfileData = (PlayerProfile) binaryFormatter.Deserialize(stream);
            stream.Close();
            PlayerManager.Instance.ForceSave();
            SceneManager.Instance.TransitionToScene("TownScene", false);
        }
        catch (System.Exception e)
        {
            Logger.LogError(e.Message);
            Logger.LogError(e.StackTrace);
        }
    }

    public void SaveProfile(string filename)
    {
    }

    public bool UseServer
    {
        get
        {
            if (Application.isEditor)
            {
                return EnableServer;
            }
            else
            {
                return true;
            }
        }
    }

    public bool UseRegionProgress
    {
        get
        {
            if (Application.isEditor)
            {
                return EnableRegionProgress;
            }
            else
            {
                return true;
            }
        }
    }

    public bool UseTutorial
    {
        get
        {
            if (Debug.isDebugBuild)
            {
                // Debug.isDebugBuild is always true in the editor, so both the editor and debug
                // player builds follow EnableTutorial.
                return DebugProfile.Instance.EnableTutorial;
            }
            else
            {
                return true;
            }
        }
    }

    public bool UseInAppPurchases
    {
        get
        {
            // Purchases are always off in the editor, follow the flag in debug player builds and
            // are on in release builds.
            if (Application.isEditor)
            {
                return false;
            }
            else if (Debug.isDebugBuild)
            {
                return EnableInAppPurchases;
            }
            else
            {
                return true;
            }
        }
    }

    public bool UnlockCampaign
    {
        get
        {
            // Outside the editor the campaign is never unlocked by this flag.
            if (Application.isEditor)
            {
                return EnableCampaignUnlock;
            }
            return false;
        }
    }

    public bool UseAudio
    {
        get
        {
            // The flag applies only in the editor; every player build, debug or not, has audio.
            if (Debug.isDebugBuild && Application.isEditor)
            {
                return EnableAudio;
            }
            else
            {
                return true;
            }
        }
    }

    public bool UseServerData
    {
        get
        {
            if (Application.isEditor)
            {
                return EnableServerData;
            }
            else
            {
                return true;
            }
        }
    }

    public bool UserChecksum
    {
        get
        {
            // Editor and debug builds both follow EnableChecksum; only release player builds force
            // it on.
            if (Application.isEditor)
            {
                return EnableChecksum;
            }
            else if (Debug.isDebugBuild)
            {
                return EnableChecksum;
            }
            else
            {
                return true;
            }
        }
    }

    public bool AssetBundles
    {
        get
        {
            if (Application.isEditor)
            {
                return EnableAssetBundles;
            }
            else
            {
                return true;
            }
        }
    }
}
