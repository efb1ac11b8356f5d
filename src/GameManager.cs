using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NORBERIO.Network;

/// <summary>
/// Holds the game's session state: the clock (server time), session flags, the back button, the campaign
/// region being played, and the set-up of duels (town, campaign, PvP) and the scene changes they need.
/// </summary>
public class GameManager : BanditsSingleton<GameManager>
{
    #region Public Delegates
    public delegate void GameManagerDelegate();
    #endregion

    #region Public Events
    public event GameManagerDelegate OnServerInfoRefreshed;
    public event GameManagerDelegate OnAdditiveDuelStart;
    public event GameManagerDelegate OnAdditiveDuelEnd;
    #endregion

    #region Public Enums
    public enum Duel
    {
        None,
        Campaign,
        PvP,
        Town,
    }

    public enum Load
    {
        Normal,
        Additive,
    }

    public enum PvPDuelState
    {
        None,
        Win,
        Loss,
    }
    #endregion

    #region Public Constants
    public const int ClientVersion = 1003001;
    #endregion

    #region Private Members
    private readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();
    private readonly List<KeyValuePair<UnityEngine.Object, Action>> backButtonCallbacks = new List<KeyValuePair<UnityEngine.Object, Action>>();
    private int serverTime = -1;
    private float serverTimeReceivedAt;
    private string duelReturnScene;
    #endregion

    #region Public Properties
    /// <summary>
    /// The current time, in seconds since the epoch, as the server keeps it.
    /// </summary>
    public int CurrentTime
    {
        get
        {
            int now = (serverTime < 0) ? BanditsUtils.SystemTime : serverTime + (int)(Time.realtimeSinceStartup - serverTimeReceivedAt);
            int offset = (BanditsSingleton<PlayerManager>.Initialized && BanditsSingleton<PlayerManager>.Instance.ProfileData != null) ? BanditsSingleton<PlayerManager>.Instance.ProfileData.DebugTimeOffset : 0;

            return now + offset;
        }
    }

    public int DuelsPlayed { get; set; }
    public bool EnableBackButton { get; set; }
    public bool FreeGoldCosts { get; set; }
    public bool PvPTutorialActive { get; set; }
    public bool SacrificeTutorialActive { get; set; }

    public ZoneDataManager.ZoneData Zone { get; set; }
    public ZoneDataManager.RegionData Region { get; set; }
    public ZoneDataManager.Mastery CurrentMastery { get; set; }
    public CampaignScriptableObject CampaignData { get; set; }

    public Duel DuelType { get; set; }
    public Load LoadType { get; set; }
    public DuelDataManager.DuelData CurrentDuel { get; set; }
    public List<DuelHeroProfile> CurrentOpponents { get; set; }
    public int TownLevelDelta { get; set; }

    public bool PvPBonusHealth { get; set; }
    public bool PvPBonusAim { get; set; }
    public bool PvPBonusEnergy { get; set; }
    public int PreviousStreak { get; set; }
    public PvPDuelState PvPState { get; set; }

    public EventDataManager.ChapterData CurrentChapter
    {
        get { return BanditsSingleton<EventDataManager>.Instance.CurrentChapter; }
    }

    public bool IsCurrentEventZone
    {
        get { return Zone != null && Zone.ZoneType == ZoneDataManager.ZoneType.Event; }
    }

    public bool IsCurrentEventPvP
    {
        get
        {
            EventDataManager.ChapterData chapter = CurrentChapter;

            return chapter != null && chapter.Type == EventDataManager.ChapterType.PvP;
        }
    }
    #endregion

    #region Lifecycle
    protected override void Init()
    {
        base.Init();
        EnableBackButton = true;
        CurrentOpponents = new List<DuelHeroProfile>();
    }

    private void Update()
    {
        if (EnableBackButton && Input.GetKeyDown(KeyCode.Escape))
        {
            PressBackButton();
        }
    }
    #endregion

    #region Time
    public void UpdateGameTime(int time)
    {
        serverTime = time;
        serverTimeReceivedAt = Time.realtimeSinceStartup;

        if (OnServerInfoRefreshed != null)
        {
            OnServerInfoRefreshed();
        }
    }

    /// <summary>
    /// Asks the server for its time and hands its answer on.
    /// </summary>
    public void ForceHeartbeat(bool silent, Action<LGServerCommunication.LGResponse> callback)
    {
        LGServerCommunication.LGResponse response = new LGServerCommunication.LGResponse() { Success = true, Object = new Hashtable() { { "server_time", LGServerCommunication.ServerTime } } };
        UpdateGameTime(LGServerCommunication.ServerTime);

        if (callback != null)
        {
            callback(response);
        }
    }
    #endregion

    #region Flags
    public void SetFlag(string flagName, bool value)
    {
        flags[flagName] = value;
    }

    public bool FindFlag(string flagName)
    {
        bool value;

        return flags.TryGetValue(flagName, out value) && value;
    }

    public void ClearFlags()
    {
        flags.Clear();
    }
    #endregion

    #region Back Button
    public void AddBackButtonCallback(UnityEngine.Object owner, Action callback)
    {
        RemoveBackButtonCallback(owner);
        backButtonCallbacks.Add(new KeyValuePair<UnityEngine.Object, Action>(owner, callback));
    }

    public void AddBackButtonCallback(UnityEngine.Object owner)
    {
        AddBackButtonCallback(owner, null);
    }

    public void RemoveBackButtonCallback(UnityEngine.Object owner)
    {
        backButtonCallbacks.RemoveAll(x => x.Key == owner);
    }

    /// <summary>
    /// Does what the device's back button does: the newest callback runs.
    /// </summary>
    public void PressBackButton()
    {
        backButtonCallbacks.RemoveAll(x => x.Key == null);
        if (backButtonCallbacks.Count > 0)
        {
            Action callback = backButtonCallbacks[backButtonCallbacks.Count - 1].Value;
            if (callback != null)
            {
                callback();
            }
        }
    }
    #endregion

    #region Campaign
    /// <summary>
    /// Enters a region of a zone: the campaign scene loads it, with the duel scene added for its duels.
    /// </summary>
    public void StartCampaign(string zoneName, int regionNumber)
    {
        Zone = BanditsSingleton<ZoneDataManager>.Instance.FindZone(zoneName);
        Region = Zone.FindRegion(regionNumber);
        CampaignData = Resources.Load<CampaignScriptableObject>("Campaign/Zones/" + zoneName + "/" + CampaignScriptableObject.SectionName(regionNumber));
        LoadType = Load.Additive;

        BanditsSingleton<SceneManager>.Instance.TransitionToScene("CampaignScene", true);
    }
    #endregion

    #region Duels
    /// <summary>
    /// Starts a duel from the town: the duel scene replaces the town, and the town comes back after it.
    /// </summary>
    public void StartTownDuel(DuelDataManager.DuelData duel, int levelDelta)
    {
        SetupDuel(duel, Duel.Town);
        TownLevelDelta = levelDelta;
        LoadType = Load.Normal;
        duelReturnScene = Application.loadedLevelName;

        BanditsSingleton<SceneManager>.Instance.TransitionToScene("DuelScene");
    }

    /// <summary>
    /// Starts a duel in the region being played: the duel scene loaded beside the campaign takes over, and hands
    /// back to the region when it ends.
    /// </summary>
    public void StartCampaignDuel(DuelDataManager.DuelData duel)
    {
        SetupDuel(duel, Duel.Campaign);
        LoadType = Load.Additive;

        if (OnAdditiveDuelStart != null)
        {
            OnAdditiveDuelStart();
        }

        BanditsSingleton<DuelManager>.Instance.StartAdditiveDuel();
    }

    /// <summary>
    /// Starts a duel against the chosen PvP opponent's team, with the chosen bonuses.
    /// </summary>
    public void StartPvPDuel()
    {
        PvPManager.Opponent opponent = BanditsSingleton<PvPManager>.Instance.SelectedOpponent;

        DuelType = Duel.PvP;
        LoadType = Load.Normal;
        CurrentDuel = new DuelDataManager.DuelData();
        CurrentOpponents = new List<DuelHeroProfile>();
        foreach (HeroProfile hero in opponent.Team.HeroData)
        {
            CurrentOpponents.Add(new DuelHeroProfile(hero));
        }
        duelReturnScene = "TownScene";

        BanditsSingleton<SceneManager>.Instance.TransitionToScene("DuelScene");
    }

    /// <summary>
    /// Sets up a duel for the duel scene started on its own in the editor.
    /// </summary>
    public void SetupDebugDuel(DuelDataManager.DuelData duel)
    {
        SetupDuel(duel, Duel.Town);
        LoadType = Load.Normal;
        duelReturnScene = "TownScene";
    }

    /// <summary>
    /// Leaves a finished duel: back to the region for a campaign duel, else back to where the duel came from.
    /// </summary>
    public void EndDuel()
    {
        DuelsPlayed++;

        if (LoadType == Load.Additive)
        {
            BanditsSingleton<DuelManager>.Instance.StopAdditiveDuel();
            DuelType = Duel.None;

            if (OnAdditiveDuelEnd != null)
            {
                OnAdditiveDuelEnd();
            }
        }
        else
        {
            DuelType = (DuelType == Duel.PvP) ? Duel.PvP : Duel.None;
            BanditsSingleton<SceneManager>.Instance.TransitionToScene(string.IsNullOrEmpty(duelReturnScene) ? "TownScene" : duelReturnScene);
        }
    }

    public void PvPPostDuel()
    {
        PvPState = PvPDuelState.None;
        PvPBonusHealth = false;
        PvPBonusAim = false;
        PvPBonusEnergy = false;
        DuelType = Duel.None;
    }

    private void SetupDuel(DuelDataManager.DuelData duel, Duel type)
    {
        DuelType = type;
        CurrentDuel = duel;
        TownLevelDelta = 0;
        CurrentOpponents = new List<DuelHeroProfile>();

        foreach (DuelDataManager.HeroConfig opponent in duel.Opponents)
        {
            DuelHeroProfile profile = new DuelHeroProfile(opponent.Hero);
            profile.HeroProfile.HeroLevel = opponent.Level;
            CurrentOpponents.Add(profile);
        }
    }
    #endregion

    #region Account
    /// <summary>
    /// Links the player's Kongregate account to the game account once the player has signed in to Kongregate.
    /// </summary>
    public void AttemptKongregateAccountLink()
    {
        KongregateAPI api = KongregateAPI.GetAPI();
        if (api.Services.IsGuest() || BanditsSingleton<PlayerManager>.Instance.FindFlag("KongregateAccountLink"))
        {
            return;
        }

        LGServerCommunication.Instance.LinkKongregateAccount(api.Services.GetUserId(), api.Services.GetGameAuthToken(), false, delegate(LGServerCommunication.LGResponse response)
        {
            if (response.Success)
            {
                BanditsSingleton<PlayerManager>.Instance.SetFlag("KongregateAccountLink", true);
                BanditsSingleton<PlayerManager>.Instance.Save();
            }
            else
            {
                BanditsSingleton<LinkConflictPopup>.Instance.SetData(response.Object["refresh_token"] as string);
                BanditsSingleton<LinkConflictPopup>.Instance.OpenPopup();
            }
        });
    }
    #endregion
}
