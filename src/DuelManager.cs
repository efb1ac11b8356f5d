/*
 * Runs one turn-based duel between two teams of scene heroes standing in four lanes, each team
 * with an optional mount. Start binds the fixed scene objects, and StartDuel and InitiateDuel
 * build fresh Team and DuelState data from player and opponent profiles. Each frame, Update fills
 * the ready bars of living heroes and queues those at 100 in pendingHeroes. AdvanceToNextHero
 * hands the head of that queue to the AI, to an automatic skip or confused attack, or to the UI,
 * and AddSpellCast takes the chosen action, ticks effects, moves to the next hero and checks for
 * game over. Visual work goes through eventQueue, one event at a time, and Update stays idle while
 * any event is queued. SimulationOn and SimulationOff swap the live State for a copy so actions
 * can be tried without queuing events or moving the turn order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq; //.Net 4.5 .NET 2.0 Subset didn't have this.

/// <summary>
/// A scene singleton; other code reaches it through Instance, as the static Get methods and
/// TimeModifier do.
/// </summary>
public class DuelManager : BanditsSceneSingleton<DuelManager> {

    public delegate void DuelManagerHeroDelegate(Hero hero);
    /// <summary>
    /// Raised from AdvanceToNextHero when the head hero becomes Active, for AI and human teams
    /// alike, before that hero's action is generated or offered.
    /// </summary>
    public event DuelManagerHeroDelegate OnHeroReady;

    public delegate void DuelManagerEventDelegate(DuelEvent duelEvent);
    /// <summary>
    /// Raised first in EventComplete, before the queue is advanced, so listeners see each finished
    /// event while it may still be the queue head.
    /// </summary>
    public event DuelManagerEventDelegate OnEventComplete;

    public Team mainTeam { get; private set; }
    public Team opponentTeam { get; private set; }
    /// <summary>
    /// Any team other than mainTeam, null included, maps to mainTeam.
    /// </summary>
    public Team OtherTeam(Team team) { return team == mainTeam ? opponentTeam : mainTeam; }

    public TeamController mainController;
    /// <summary>
    /// Both controller fields are copied onto the new Team objects in InitiateDuel, so changing
    /// them later has no effect until the next InitiateDuel. ToggleAutoBattle and SimulateDuel
    /// change mainTeam.Controller directly.
    /// </summary>
    public TeamController opponentController = TeamController.AI;
    public DuelState State { get; private set; }
    /// <summary>
    /// While true, Update does nothing. Start and StartDuel set it, and HandlePostDuelLoad clears
    /// it once the scene load or fade has finished.
    /// </summary>
    public bool Paused { get; set; }
    /// <summary>
    /// When false, AddSpellCast resets the caster's readiness and refreshes every health bar itself
    /// after each non-simulated action.
    /// </summary>
    public bool EnableUI = true;
    /// <summary>
    /// True seeds Random from the clock's millisecond (0 to 999) in InitiateDuel. False uses the
    /// fixed seed 1000, so duels with the same inputs repeat.
    /// </summary>
    public bool RandomizeSeed = true;
    public bool EnableCritical { get; set; }
    public bool EnableVariance { get; set; }
    /// <summary>
    /// Set the first time auto battle is switched on and not cleared anywhere in this class,
    /// including InitiateDuel.
    /// </summary>
    public bool DidAutoDuel { get; private set; }

    /// <summary>
    /// Used as the default speed scale. TimeModifier divides it by DuelSpeedScale.
    /// </summary>
    public const float DuelBaseSpeed = 1.2f;
    private const long SpeedInterval = 10L; //milliseconds.
    /// <summary>
    /// The head element is the event currently running. It is started either by EnqueueEvent, when
    /// the queue was empty, or by EventComplete, when the previous head finishes.
    /// </summary>
    private Queue<DuelEvent> eventQueue = new Queue<DuelEvent>();
    public bool IsAutoBattle { get; private set; }
    public bool HeroExperienceBonus { get; private set; }
    /// <summary>
    /// Cleared on every InitiateDuel.
    /// </summary>
    public List<Hero> StolenHeroes = new List<Hero>();

    public static Vector3 OpponentTeamPosition = new Vector3(62, 40, -520);
    public static Vector3 MainTeamPosition = new Vector3(-67, -37, -520);

    /// <summary>
    /// With DuelSpeedScale 1.2 this is 1, with 1.5 (auto battle) it is 0.8, and with 25
    /// (SimulateDuel) it is 0.048.
    /// </summary>
    public static float TimeModifier { get { return DuelBaseSpeed / Instance.DuelSpeedScale; } }

    public float DuelSpeedScale = 1;
    private const int BaseEnergyCap = 8;
    public int DuelStartTime { get; private set; }
    /// <summary>
    /// Always int.MaxValue, so this property puts no effective limit on energy.
    /// </summary>
    public static int EnergyCapacity { get { return int.MaxValue; } }

    /// <summary>
    /// DuelNotOver has the same value as None, so a test against None also means the duel is still
    /// running.
    /// </summary>
    public enum DuelResult { None, MainWin, OpponentWin, DuelNotOver = None }
    public DuelResult duelResult { get; private set; }
    
    /*****************************    
    * DuelRecorder
    ******************************/
    private DuelRecorder Recorder;
    /// <summary>
    /// Passed to a new DuelRecorder on every InitiateDuel. Playback is set up before the teams are
    /// built, and Record after them.
    /// </summary>
    public DuelRecorder.State recorderState;
    public string recorderFile;


    /// <summary>
    /// Indexed by a team's ReserveSize and then by lane number in GetFormationPosition. A team of
    /// four therefore reads element 4, so each list needs an entry for every team size in use.
    /// </summary>
    public List<HeroFormation> mainFormations;
    public List<HeroFormation> oppFormations;

    /// <summary>
    /// Parsed in StartDuel before InitiateDuel runs. InitiateDuel called by itself reuses the last
    /// parsed value, which is 0 before the first StartDuel.
    /// </summary>
    private int startEnergyValue;
    private Actor mainMount;
    private Actor opponentMount;

    /// <summary>
    /// Scratch list reused by Update so a new batch of ready heroes can be collected and sorted
    /// without allocating.
    /// </summary>
    private List<Hero> newPendingHeroes = new List<Hero>();

    /// <summary>
    /// Pending means the hero is waiting to be offered its turn. Active means it has been handed to
    /// the AI or the UI and AdvanceToNextHero is waiting for its AddSpellCast.
    /// </summary>
    private class HeroReadyInfo {
        public enum State { Pending, Active }
        public HeroReadyInfo(Hero hero) { this.hero = hero; state = State.Pending; }
        public Hero hero;
        public State state;
    }
    /// <summary>
    /// Turn order. The head entry is the hero whose turn it is, and Update only collects a new
    /// batch once every entry has been consumed.
    /// </summary>
    private List<HeroReadyInfo> pendingHeroes = new List<HeroReadyInfo>();
    /// <summary>
    /// The seed and the simulation flag are written on the live state before the copy is built. The
    /// copy then becomes State and the original is returned, and the caller must pass it to
    /// SimulationOff to put it back.
    /// </summary>
    public DuelState SimulationOn() {
        State.RandomSeed = UnityEngine.Random.seed;
        State.IsSimulation = true;
        DuelState stateCopy = new DuelState(State);
        DuelState tempState = State;
        State = stateCopy;
        return tempState;
    }

    /// <summary>
    /// Restores the state returned by SimulationOn, clears its simulation flag, and sets
    /// Random.seed back to the value read when the simulation began.
    /// </summary>
    public void SimulationOff(DuelState origState) {
        State = origState;
        State.IsSimulation = false;
        UnityEngine.Random.seed = State.RandomSeed;
    }

    /// <summary>
    /// Searches every team's hero states. When the hero is on no team it returns a new, empty
    /// HeroState rather than null, and changes made to that object reach no team.
    /// </summary>
    public static HeroState Get(Hero hero) {
        for(int i = 0; i < DuelManager.Instance.State.Teams.Count; ++i) {
            HeroState heroState = DuelManager.Instance.State.Teams[i].Heroes.Find(x => x.hero == hero);
            if (heroState != null) {
                return heroState;
            }
        }
        return new HeroState();
    }

    /// <summary>
    /// Returns null when no team state matches, because List.Find returns the default value.
    /// </summary>
    public static TeamState Get(Team team) {
        return DuelManager.Instance.State.Teams.Find(x => x.team == team);
    }


    /// <summary>
    /// Critical hits and variance are switched on at every initialization. DuelStartTime stays 0
    /// when the GameManager has not been initialized yet.
    /// </summary>
    protected override void Init() {
        base.Init();
        EnableCritical = EnableVariance = true;

        if (GameManager.Initialized) {
            DuelStartTime = GameManager.Instance.CurrentTime;
        }
    }
    List<Hero> mainHeroes = new List<Hero>();
    List<Hero> opponentHeroes = new List<Hero>();
    void Start() {
        Paused = true;

        // The order in which heroes are added matters: SetupTeam hands out profiles in list order
        // (Left, Middle, Right, Extra) to the lanes that take part.
        Hero temp;
        temp = GameObject.Find("TeamOneLeft/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Left;
        mainHeroes.Add(temp);

        temp = GameObject.Find("TeamOneMiddle/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Middle;
        mainHeroes.Add(temp);

        temp = GameObject.Find("TeamOneRight/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Right;
        mainHeroes.Add(temp);

        temp = GameObject.Find("TeamOneExtra/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Extra;
        mainHeroes.Add(temp);

        temp = GameObject.Find("TeamTwoLeft/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Left;
        opponentHeroes.Add(temp);

        temp = GameObject.Find("TeamTwoMiddle/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Middle;
        opponentHeroes.Add(temp);

        temp = GameObject.Find("TeamTwoRight/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Right;
        opponentHeroes.Add(temp);

        temp = GameObject.Find("TeamTwoExtra/Hero").GetComponent<Hero>();
        temp.CurrentLane = Hero.Lane.Extra;
        opponentHeroes.Add(temp);

        // Mounts are bound here and shown or hidden per team in SetupTeam, depending on whether
        // the mount ID is found.
        mainMount = GameObject.Find("TeamOneMount/Mount").GetComponent<Actor>();
        mainMount.ActorType = Actor.Type.Mount;
        opponentMount = GameObject.Find("TeamTwoMount/Mount").GetComponent<Actor>();
        opponentMount.ActorType = Actor.Type.Mount;

        // Under an additive load, the duel objects stay hidden until StartAdditiveDuel. Otherwise
        // the duel is built now and unpaused once the scene has loaded.
        if (GameManager.Instance.LoadType == GameManager.Load.Additive) {
            ToggleElements(false);
        }
        else {
            StartDuel();
            SceneManager.Instance.OnSceneLoaded += HandleSceneLoaded;
        }
    }

    public List<GameObject> Toggles;

    /// <summary>
    /// The TownLevel object is deactivated whether elements are being shown or hidden.
    /// </summary>
    public void ToggleElements(bool toggle) {
        for (int i = 0; i < Toggles.Count; ++i) {
            Toggles[i].SetActive(toggle);
        }
        TownLevel.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unsubscribes before acting so the post-load step runs only once for this subscription.
    /// </summary>
    private void HandleSceneLoaded() {
        SceneManager.Instance.OnSceneLoaded -= HandleSceneLoaded;
        HandlePostDuelLoad();
    }

    /// <summary>
    /// Shows the duel objects and builds the duel, then fades to a fully transparent colour over
    /// 0.5 seconds. HandleAdditiveFadeComplete unpauses play when the fade ends.
    /// </summary>
    public void StartAdditiveDuel() {
        ToggleElements(true);
        StartDuel();
        CameraFade.Instance.OnFadeComplete += HandleAdditiveFadeComplete;
        CameraFade.Instance.StartFade(new Color(0, 0, 0, 0), 0.5f, true);
    }

    private void HandleAdditiveFadeComplete() {
        CameraFade.Instance.OnFadeComplete -= HandleAdditiveFadeComplete;
        HandlePostDuelLoad();
    }

    /// <summary>
    /// Only hides objects. Teams, queues and the result are left as they are until the next
    /// StartDuel.
    /// </summary>
    public void StopAdditiveDuel() {
        ToggleElements(false);
    }
    /// <summary>
    /// When the HeroExperience bonus data is missing, only a warning is logged and
    /// HeroExperienceBonus keeps its previous value. int.Parse throws if the EnergyStart value is
    /// not an integer.
    /// </summary>
    private void StartDuel() {
        BonusDataManager.BonusData bonusData = BonusDataManager.Instance.FindBonus("HeroExperience");
        if (bonusData == null) {
            DisableLogging.Logger.LogWarning("DuelManager::StartDuel(void): Could not find HeroExperience bonus.");
        }
        else if (PlayerManager.Instance.IsBonusActive(bonusData.ID) == true) {
            HeroExperienceBonus = true;
        }
        else {
            HeroExperienceBonus = false;
        }
        
        Paused = true;
        // Has to run before InitiateDuel, which hands out startEnergyValue to both teams.
        startEnergyValue = int.Parse(GeneralDataManager.Instance.FindValue("EnergyStart"));
        InitiateDuel();
        BanditsSingleton<DuelUIManager>.Instance.UpdateNextTurn(null);

        BanditsSingleton<DuelStoryDelegate>.Instance.SetupStory(BanditsSingleton<GameManager>.Instance.CurrentDuel.StoryKey);
        // Placed after InitiateDuel because SetSpeed walks mainTeam and opponentTeam, which
        // InitiateDuel creates.
        SetSpeed(DuelBaseSpeed);
    }

    private void HandlePostDuelLoad() {
        Paused = false;
        BanditsSingleton<DuelStoryDelegate>.Instance.StartStory(BanditsSingleton<GameManager>.Instance.CurrentDuel.StoryKey);
    }

    /// <summary>
    /// Turns only advance when no event is running, play is not paused, and no result has been set.
    /// </summary>
    void Update() {
        if (!IsBusy() && !Paused && duelResult == DuelResult.None) {
            //Determine who will be the next hero.
            if (pendingHeroes.Count == 0) {
                newPendingHeroes.Clear();
                //Increment ready time and check for hero ready (ready >= 100).
                foreach (Hero hero in mainTeam.Heroes) {
                    // Dead heroes neither fill their ready bar nor join the turn order.
                    if (hero.CurrentHealth > 0) {
                        hero.IncrementReadyBar(Time.deltaTime);
                        if (hero.CurrentReady >= 100) {
                            newPendingHeroes.Add(hero);
                        }
                    }
                }
                foreach (Hero hero in opponentTeam.Heroes) {
                    if (hero.CurrentHealth > 0) {
                        hero.IncrementReadyBar(Time.deltaTime);
                        if (hero.CurrentReady >= 100) {
                            newPendingHeroes.Add(hero);
                        }
                    }
                }
                // The heroes that crossed 100 in the same frame are ordered by TimeToReady, then
                // by team and lane, before they are queued.
                SortHeroByReady(newPendingHeroes);
                foreach (Hero hero in newPendingHeroes) {
                    pendingHeroes.Add(new HeroReadyInfo(hero));
                }

            }

            // Called every frame. If the head is already Active it returns without doing anything,
            // so a hero waiting for input is not offered its turn again.
            AdvanceToNextHero();
        }
    }

    /// <summary>
    /// Writes the scale through Instance and then refreshes both teams and every queued cast event,
    /// the running head included, so the new speed applies to them at once.
    /// </summary>
    public void SetSpeed(float speed) {
        DuelManager.Instance.DuelSpeedScale = speed;
        foreach (Hero hero in mainTeam.Heroes) {
            hero.UpdateSpeed();
        }
        foreach (Hero hero in opponentTeam.Heroes) {
            hero.UpdateSpeed();
        }
        foreach (DuelEvent duelEvent in eventQueue) {
            if (duelEvent is CastEvent) {
                ((CastEvent)duelEvent).Spell.UpdateSpeed();
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole duel: clears the turn order and event queue, seeds Random, and creates a
    /// new State, recorder and both teams. It then places heroes and mounts and resets the UI,
    /// metrics and AI.
    /// </summary>
    public void InitiateDuel() {
        pendingHeroes.Clear();
        eventQueue.Clear();

        if (RandomizeSeed == true) {
            UnityEngine.Random.seed = DateTime.Now.Millisecond;
        }
        else {
            UnityEngine.Random.seed = 1000;
        }
        duelResult = DuelResult.None;

        State = new DuelState();
        ////If recorder is on setup recorder and playback.
        Recorder = new DuelRecorder(this, recorderState);
        ///////////////////////////////////////////////
        mainTeam = new Team();
        mainTeam.Controller = mainController;
        mainTeam.Position = TeamPosition.Main;

        //////Add bonus energy for PvP...
        int bonusEnergy = 0;
        if (GameManager.Instance.DuelType == GameManager.Duel.PvP && GameManager.Instance.PvPBonusEnergy == true) {
            bonusEnergy = int.Parse(GeneralDataManager.Instance.FindValue("PvPBonusEnergy"));
        }
        ///////////////////////////////////////////////
        mainTeam.SetEnergy(startEnergyValue + bonusEnergy);

        opponentTeam = new Team();
        opponentTeam.Controller = opponentController;
        opponentTeam.Position = TeamPosition.Opponent;
        opponentTeam.SetEnergy(startEnergyValue);
        
        if (Recorder.state == DuelRecorder.State.Playback) {
            Recorder.SetupPlayback(); //This requires opponent controller to be setup.
        }

        // Uses the player's equipped mount for the main team and the current duel's mount for the
        // opponent.
        SetupTeam(this.mainTeam, this.mainHeroes, PlayerManager.Instance.EquipMount);
        SetupTeam(this.opponentTeam, this.opponentHeroes, GameManager.Instance.CurrentDuel.Mount);

        foreach (Hero hero in mainTeam.Heroes) {
            hero.SetupPassive(null); //This is a first setup for passives, second setup is called after a hero has been added to the team.
        }
        foreach (Hero hero in opponentTeam.Heroes) {
            hero.SetupPassive(null);
        }

        duelResult = DuelResult.None;

        // Recording begins only after both teams and their passives are set up.
        if (Recorder.state == DuelRecorder.State.Record) {
            Recorder.SetupRecording();
        }

        BanditsSingleton<DuelUIManager>.Instance.InitiateDuel();
        BanditsSingleton<DuelMetric>.Instance.InitiateDuel();

        StolenHeroes.Clear();
        GetComponent<AIManager>().Reset();
    }

    /// <summary>
    /// The main team takes the player's attackers, plus a guest ally in Campaign and Town duels.
    /// The opponent team takes a new list built from the current opponents, with mastery boosts
    /// applied.
    /// </summary>
    void SetupTeam(Team team, List<Hero> heroes, int mountID) {
        List<DuelHeroProfile> states = new List<DuelHeroProfile>();
        if (team.Position == TeamPosition.Main) {
            foreach (HeroProfile profile in BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers) {
                states.Add(new DuelHeroProfile(profile));
            }
            if (BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Campaign || BanditsSingleton<GameManager>.Instance.DuelType == GameManager.Duel.Town) {
                HeroProfile profile = PlayerManager.Instance.ProfileData.RegionProgress.GuestProfile;
                // The guest ally is built from only the guest profile's class, tier and level, and
                // the mastery boost is applied to that new profile.
                DuelHeroProfile ally = new DuelHeroProfile(new HeroProfile() {HeroClass = profile.HeroClass, HeroTier = profile.HeroTier, HeroLevel = profile.HeroLevel});
                AddMasteryBoost(ally);
                states.Add(ally);
            }
        }
        else if (team.Position == TeamPosition.Opponent) {
            states = new List<DuelHeroProfile>(BanditsSingleton<GameManager>.Instance.CurrentOpponents);
            for (int i = 0; i < states.Count; ++i) {
                AddMasteryBoost(states[i]);
            }
        }
            
        // Profiles that are valid or dummy are kept, and ReserveSize counts both kinds. A dummy
        // takes up its lane but its hero is hidden instead of added.
        List<DuelHeroProfile> validStates = new List<DuelHeroProfile>();
        foreach (DuelHeroProfile hState in states) {
            if(BanditsUtils.ValidHeroProfile(hState.HeroProfile) == true || BanditsUtils.DummyDuelProfile(hState) == true) {
                validStates.Add(hState);
            }
        }

        team.ReserveSize = validStates.Count;
        int heroIndex = 0;
        // Example: three kept profiles make Left, Middle and Right take part, so profile 0 goes to
        // Left, 1 to Middle and 2 to Right, and Extra is hidden. With more than four,
        // IsHeroParticipant returns false for every lane and no hero is added.
        foreach (Hero hero in heroes) {
            if(IsHeroParticipant(hero, team.ReserveSize)) {
                if (BanditsUtils.ValidHeroProfile(validStates[heroIndex].HeroProfile)) {
                    ShowHero(hero, true);
                    AddHero(hero, team, validStates[heroIndex]);
                    hero.CreateAnimation();
                }
                else {
                    ShowHero(hero, false);
                }
                ++heroIndex;
            }
            else {
                ShowHero(hero, false);
            }
        }

        // Setup the team mount
        team.MountID = mountID;
        // A mount ID with no matching entry hides that team's mount actor.
        MountDataManager.MountData mount = MountDataManager.Instance.GameMounts.Find(x => x.ID == mountID);
        if (mount != null) {
            Actor mountActor = team.Position == TeamPosition.Main ? this.mainMount : this.opponentMount;
            mountActor.gameObject.SetActive(true);
            mountActor.MountAnimation.SpawnAnimation(mount.Name, mount.Name.ToLower(), true, true);
            // The main team's mount faces right and the opponent's faces left.
            mountActor.FaceDirection(team.Position == TeamPosition.Main ? Actor.Direction.Right : Actor.Direction.Left);
            mountActor.ChangeAnimation("idle", true);
        } else {
            Actor mountActor = team.Position == TeamPosition.Main ? this.mainMount : this.opponentMount;
            mountActor.gameObject.SetActive(false);
        }
       
    }

    /// <summary>
    /// CurrentTeam is set before positioning because GetFormationPosition reads the team's position
    /// and ReserveSize from it.
    /// </summary>
    void AddHero(Hero hero, Team team, DuelHeroProfile profile) {
        hero.CurrentTeam = team;
        team.Add(hero);
        hero.SetData(profile);
        hero.transform.parent.localPosition = GetFormationPosition(hero);
    }

    /// <summary>
    /// x and y come from this lane's marker in the formation for the team's ReserveSize. z is kept
    /// from the hero's current parent, so depth ordering is unchanged.
    /// </summary>
    public Vector3 GetFormationPosition(Hero hero) {
        Vector3 pos = Vector3.zero;
        if (hero.CurrentTeam.Position == TeamPosition.Main) {
            pos = mainFormations[hero.CurrentTeam.ReserveSize].Lanes[(int)hero.CurrentLane].transform.localPosition;
        }
        else {
            pos = oppFormations[hero.CurrentTeam.ReserveSize].Lanes[(int)hero.CurrentLane].transform.localPosition;
        }
        return new Vector3(pos.x, pos.y, hero.transform.parent.localPosition.z);
    }

    /// <summary>
    /// Because the loop keeps overwriting temp, the chosen hero is the last lane, in Left, Middle,
    /// Right, Extra order, that takes part and is not yet on the team. Returns null when none is
    /// free.
    /// </summary>
    public Hero AddHeroFromReserve(Team team, DuelHeroProfile profile, SpellBase caller) {
        Hero temp = null;

        List<Hero> heroes = team.Position == TeamPosition.Main ? mainHeroes : opponentHeroes;
        foreach (Hero hero in heroes) {
            if (IsHeroParticipant(hero, team.ReserveSize) && !team.Heroes.Contains(hero)) {
                temp = hero;
            }
        }

        if (temp != null) {
            //Gets added to the heroes list too (via team.Add).
            AddHero(temp, team, profile);
            // The second passive setup, now that the hero is on the team, with the casting spell
            // passed in.
            temp.SetupPassive(caller);
        }
        return temp;
    }

    /// <summary>
    /// Removes the hero from team data only. It stays visible until ShowHero hides it.
    /// </summary>
    public void RemoveHeroFromState(Hero hero) {
        hero.CurrentTeam.Remove(hero);
        hero.CurrentTeam = null;
    }
    /// <summary>
    /// Toggles the lane container (for example TeamOneLeft) rather than the hero object itself.
    /// </summary>
    public void ShowHero(Hero hero, bool show) {
        hero.transform.parent.gameObject.SetActive(show);

    }
    /// <summary>
    /// Only Campaign and Town duels are changed. The level is raised first, and rarity and tier are
    /// then derived again from the new level.
    /// </summary>
    void AddMasteryBoost(DuelHeroProfile profile) {
        switch (GameManager.Instance.DuelType) {
        case GameManager.Duel.Town:
            case GameManager.Duel.Campaign:
                
            if (GameManager.Instance.DuelType == GameManager.Duel.Campaign) {
                if (GameManager.Instance.IsCurrentEventZone) {
                    // Event zones take their offset from the current mastery. Other campaign
                    // regions index LevelBoostPerMastery by the mastery value.
                    profile.HeroProfile.HeroLevel += EventDataManager.CalculateLevelOffset(GameManager.Instance.CurrentMastery);
                }
                else {
                    //This is a temp state, doesn't effect player otherwise.
                    profile.HeroProfile.HeroLevel += GameManager.Instance.Region.LevelBoostPerMastery[(int)GameManager.Instance.CurrentMastery];
                }
            }
            else if (GameManager.Instance.DuelType == GameManager.Duel.Town) {
                profile.HeroProfile.HeroLevel += GameManager.Instance.TownLevelDelta;
            }
            CharacterDataManager.Rarity rarity = CharacterDataManager.Rarity.None;
            CharacterDataManager.Tier tier = CharacterDataManager.Tier.None;
            CharacterDataManager.RarityTierForLevel(profile.HeroProfile.HeroLevel, ref rarity, ref tier);
            profile.HeroProfile.HeroRarity = rarity;
            profile.HeroProfile.TierOverride = tier;
            
            break;
        }
    }

    /// <summary>
    /// Maps team size to lanes: 1 is Middle only; 2 is Left and Right; 3 is Left, Middle and Right;
    /// 4 is every lane including Extra. Any other value, 0 or more than 4, takes no lane.
    /// </summary>
    public bool IsHeroParticipant(Hero hero, int total) {
        switch (total) {
            case 1:
                return hero.CurrentLane == Hero.Lane.Middle;
            case 2:
                return hero.CurrentLane == Hero.Lane.Left || hero.CurrentLane == Hero.Lane.Right;
            case 3:
                return hero.CurrentLane == Hero.Lane.Left || hero.CurrentLane == Hero.Lane.Middle || hero.CurrentLane == Hero.Lane.Right;
            case 4:
                return true;
            default: //0 or below
                return false;
        }
    }

    /// <summary>
    /// Records the action first, skips included. Null spellData means a skip and resets the
    /// caster's readiness. Otherwise the spell is only selected when OnSelectAbility returns at
    /// least 1.
    /// </summary>
    public void AddSpellCast(Hero caster, Hero target, CharacterDataManager.SpellData spellData) {
        Recorder.Record(caster, target, spellData);

        if (spellData != null) {
            BaseCastable spell = BanditsSingleton<CharacterDataManager>.Instance.CreateSpell(spellData, caster);
            if (caster.OnSelectAbility(spell) >= 1) {
                spell.Select(caster, target, spellData);
            }
        }
        else {
            caster.ResetReady();
        }

        //Tick down effects after ever action of a hero (including skips).
        HeroState heroState = Get(caster);
        TickEffects(caster, heroState.CurrentBuffs);
        TickEffects(caster, heroState.CurrentDebuffs);
        TickEffects(caster, heroState.PassiveBuffs);

        // Only the hero at the head of the turn order is removed. The next hero is offered its
        // turn immediately, so during this call another AI action may start, or a stunned hero may
        // skip.
        if (!State.IsSimulation && pendingHeroes.Count > 0 && pendingHeroes[0].hero == caster)
        {
            pendingHeroes.RemoveAt(0);
            AdvanceToNextHero();
        }

        //Check state for all team members and if dead they are not ready (this solves cross-revive)
        if (!EnableUI && !State.IsSimulation) {
            caster.ResetReady();
            foreach (Hero hero in mainTeam.Heroes) { hero.UpdateHealthBar(false); }
            foreach (Hero hero in opponentTeam.Heroes) { hero.UpdateHealthBar(false); }
        }

        //Check gameover
        CheckGameOver();
    }

    /// <summary>
    /// Acts only when the head is Pending. A dead head, or a duel where one side has no living
    /// hero, drops the head and recurses until the list is empty or a living hero's turn is found.
    /// </summary>
    private void AdvanceToNextHero() {
        //Advance to next unless project is not working or not started.
        if (pendingHeroes.Count > 0 && pendingHeroes[0].state == HeroReadyInfo.State.Pending) {
            // Find returns a Hero or null, and the Unity object's bool conversion turns that into
            // alive or not alive.
            bool mainTeamAlive = mainTeam.Heroes.ToList().Find(x => x.CurrentHealth > 0) ? true : false;
            bool opponentTeamAlive = opponentTeam.Heroes.ToList().Find(x => x.CurrentHealth > 0) ? true : false;
            if (pendingHeroes[0].hero.CurrentHealth > 0 && mainTeamAlive && opponentTeamAlive) {
                BanditsSingleton<DuelUIManager>.Instance.UpdateNextTurn(pendingHeroes[0].hero);
                pendingHeroes[0].state = HeroReadyInfo.State.Active;

                // The AI team always asks the AIManager. A human team skips automatically when
                // stunned or asleep, attacks a random target when confused, and otherwise waits
                // for the UI to choose.
                if (IsHuman(pendingHeroes[0].hero.CurrentTeam) == false) {
                    if (OnHeroReady != null) {
                        OnHeroReady(pendingHeroes[0].hero);
                    }
                    GetComponent<AIManager>().GenerateAction(pendingHeroes[0].hero);
                }
                else {
                    if (OnHeroReady != null) {
                        OnHeroReady(pendingHeroes[0].hero);
                    }
                    if (pendingHeroes[0].hero.IsStun() == true || pendingHeroes[0].hero.IsSleep() == true) {
                        AddSpellCast(pendingHeroes[0].hero, null, null);
                    }
                    else if (pendingHeroes[0].hero.IsConfuse() == true) {
                        Hero target = null;
                        CharacterDataManager.SpellData newData = null;
                        CreateConfusedAttack(pendingHeroes[0].hero, ref newData, ref target);
                        AddSpellCast(pendingHeroes[0].hero, target, newData);
                    }
                    else {
                        BanditsSingleton<DuelUIManager>.Instance.HeroSelected(pendingHeroes[0].hero);
                    }
                }
            }
            else {
                pendingHeroes.RemoveAt(0);
                AdvanceToNextHero();
            }
        }
    }



    /// <summary>
    /// Copies the damage parameter of the hero's confuse debuff into the common ConfuseAttack spell
    /// data. It then picks a uniformly random target among living heroes on both teams, the hero
    /// itself included.
    /// </summary>
    public void CreateConfusedAttack(Hero hero, ref CharacterDataManager.SpellData newData, ref Hero target) {
        BaseEffect confuse = hero.CurrentDebuffs.Find(x => x.HasStatus(BaseCastable.Status.Confuse));
        newData = CharacterDataManager.Instance.FindCommonSpell("ConfuseAttack");
        newData.Params[CharacterDataManager.SpellParam.damage] = confuse.spellData.GetParamStr(CharacterDataManager.SpellParam.damage);

        List<Hero> possibleTargets = hero.CurrentTeam.Heroes.ToList().FindAll(x => x.CurrentHealth > 0);
        Team temp = OtherTeam(hero.CurrentTeam);
        possibleTargets.AddRange(temp.Heroes.ToList().FindAll(x => x.CurrentHealth > 0));

        // The upper bound is exclusive. With three living allies and two living opponents, an
        // index from 0 to 4 is drawn.
        int rangeIndex = UnityEngine.Random.Range(0, possibleTargets.Count);
        target = possibleTargets[rangeIndex];
    }


    //   Duel Events   //
    public bool IsBusy() {
        // True while any event is queued, the running head included.
        return eventQueue.Count > 0;
    }
    /// <summary>
    /// Ignored during simulation. The first event added to an empty queue starts at once, and later
    /// ones wait for EventComplete.
    /// </summary>
    public void EnqueueEvent(DuelEvent duelEvent) {
        if (!State.IsSimulation) {
            bool wasEmpty = eventQueue.Count == 0;
            eventQueue.Enqueue(duelEvent);
            //Auto begin duel events if this is the first event added.
            if (wasEmpty) {
                eventQueue.Peek().Run();
            }
        }
    }

    /// <summary>
    /// When the finished event is the head, it is removed and the next one is started. PlayGameOver
    /// is only reached when the queue becomes empty or the event was not the head.
    /// </summary>
    public void EventComplete(DuelEvent duelEvent) {
        if (OnEventComplete != null) {
            OnEventComplete(duelEvent);
        }

        Hero hero = null;
        if (pendingHeroes.Count > 0) {
            hero = pendingHeroes[0].hero;
        }
        // Refreshes the next-turn display with the current head hero, or with null when no hero is
        // waiting.
        BanditsSingleton<DuelUIManager>.Instance.UpdateNextTurn(hero);
        //If we recieved the callback from the Head (currently being Updated event then it's next to go!)
        if (eventQueue.Count > 0 && eventQueue.Peek() == duelEvent) {
            eventQueue.Dequeue();

            //Pop the next event and advance (immediately if possible) to next element.
            if (eventQueue.Count > 0) {
                eventQueue.Peek().Run();
                return;
            }
        }

        PlayGameOver();
    }

    /// <summary>
    /// The main team is checked first, so when both teams share a controller, as after
    /// ToggleAutoBattle or SimulateDuel, the main team's hero is returned. Returns null when no
    /// hero on the team is in that lane.
    /// </summary>
    public Hero GetHero(TeamController teamController, Hero.Lane lane) {
        Team team;
        if (mainTeam.Controller == teamController) {
            team = mainTeam;
        }
        else if (opponentTeam.Controller == teamController) {
            team = opponentTeam;
        }
        else {
            return null;
        }
        foreach (Hero hero in team.Heroes) {
            if (hero.CurrentLane == lane) {
                return hero;
            }
        }
        return null;
    }

    //This checks if a team is actually controlled by a human.
    public bool IsHuman(Team team) {
        return team.Controller == TeamController.Player;
    }

    ////////////////////////////////
    // AutoBattle
    ////////////////////////////////
    public void ToggleAutoBattle() {
        // Switching on hands the main team to the AI at speed 1.5. If a human hero was already
        // waiting for input, its turn is set back to Pending and offered again so the AI takes it.
        IsAutoBattle = !IsAutoBattle;
        if (IsAutoBattle) {
            mainTeam.Controller = TeamController.AI;
            SetSpeed(1.5f);

            //Advance to next unless project is not working or not started.
            if (pendingHeroes.Count > 0 && pendingHeroes[0].state == HeroReadyInfo.State.Active) {
                pendingHeroes[0].state = HeroReadyInfo.State.Pending;
                AdvanceToNextHero();
            }
            DidAutoDuel = true;
        }
        else {
            mainTeam.Controller = TeamController.Player;
            SetSpeed(DuelBaseSpeed);
        }
    }
    /// <summary>
    /// Runs the rest of the duel under AI control at scale 25 (a TimeModifier of 0.048).
    /// IsAutoBattle is left unchanged, and a hero waiting for input is handed over as in
    /// ToggleAutoBattle.
    /// </summary>
    public void SimulateDuel() {
        mainTeam.Controller = TeamController.AI;
        SetSpeed(25); //derived from max animation time... (1/25 = .04 , fastest animation (.058),
        if (pendingHeroes.Count > 0 && pendingHeroes[0].state == HeroReadyInfo.State.Active) {
            pendingHeroes[0].state = HeroReadyInfo.State.Pending;
            AdvanceToNextHero();
        }
    }

    /// <summary>
    /// The main team is checked first, so if both teams are wiped at once the result is
    /// OpponentWin. On any result, every effect on every hero is removed.
    /// </summary>
    private bool CheckGameOver() {
        bool gameOver = false;
        if (mainTeam.CheckGameOver()) {
            duelResult = DuelResult.OpponentWin;
            Recorder.Save();
            BanditsSingleton<DuelMetric>.Instance.DuelResult(duelResult);
            gameOver = true;
            DisableLogging.Logger.Log("Opponent Won");
        }
        else if (opponentTeam.CheckGameOver()) {
            duelResult = DuelResult.MainWin;
            Recorder.Save();
            BanditsSingleton<DuelMetric>.Instance.DuelResult(duelResult);
            gameOver = true;
            DisableLogging.Logger.Log("Main Won");
        }
        if (gameOver == true) {
            foreach(Hero hero in mainTeam.Heroes) {
                hero.RemoveAllEffects(null, true);
            }
            foreach (Hero hero in opponentTeam.Heroes) {
                hero.RemoveAllEffects(null, true);
            }
        }
        return gameOver;
    }
    /// <summary>
    /// Does nothing until CheckGameOver has set a result.
    /// </summary>
    private void PlayGameOver() {
        if (duelResult != DuelResult.None) {
            BanditsSingleton<DuelUIManager>.Instance.DuelResult(duelResult);
        }
    }

    /// <summary>
    /// Inactive effects are skipped. Active ones tick, are removed once CurrentTick reaches
    /// TotalDuration, and enqueue their event in either case.
    /// </summary>
    private void TickEffects(Hero hero, List<BaseEffect> effects) {
        for (int i = 0; i < effects.Count; ++i) {
            BaseEffect item = effects[i];
            if (item.IsActive() == false) {
                continue;
            }
            item.Tick();
            if (item.CurrentTick >= item.TotalDuration) {
                item.ResultRemoveEffect(item, true);
            }
            item.EnqueueEvent();
        }
    }

    /// <summary>
    /// Drops the turn order and every queued event, then casts SecondWind with the main team's
    /// first hero as caster and no target. Because it goes through AddSpellCast, the cast is
    /// recorded, effects tick and game over is checked again.
    /// </summary>
    public void ActivateSecondChance() {
        pendingHeroes.Clear();
        eventQueue.Clear();
        AddSpellCast(mainTeam.Heroes[0], null, CharacterDataManager.Instance.FindCommonSpell("SecondWind"));
    }

    public void ResetDuelResult() {
        // Update stays idle while a result is set, so clearing it lets turns resume.
        duelResult = DuelResult.None;
    }

    /// <summary>
    /// With resetHealth false, nothing is changed. With true, each hero is healed by its MaxHealth
    /// and its animation is set back to idle.
    /// </summary>
    public void Restart(bool resetHealth) {
        foreach(Hero hero in mainTeam.Heroes) {
            if(resetHealth) {
                hero.ChangeHealth(new Hero.HealthModifierData(hero, hero.MaxHealth, Hero.HealthModifier.Heal, Hero.HealthModifierType.None), true);
                hero.UpdateHealthBar();
                hero.CurrentAnimationState = Hero.AnimationState.Idle;
                hero.ResetAnimation();
            }
        }
        foreach (Hero hero in opponentTeam.Heroes) {
            if (resetHealth) {
                hero.ChangeHealth(new Hero.HealthModifierData(hero, hero.MaxHealth, Hero.HealthModifier.Heal, Hero.HealthModifierType.None), true);
                hero.UpdateHealthBar();
                hero.CurrentAnimationState = Hero.AnimationState.Idle;
                hero.ResetAnimation();
            }
        }
    }

    /// <summary>
    /// Sorts heroes by time to ready (ascending). Ties go to the main team first,
    /// then by lane: right, middle, left, extra.
    /// </summary>
    /// <param name="heroes"></param>
    public void SortHeroByReady(List<Hero> heroes) {
        // Example tie: two main-team heroes both have TimeToReady 0.5, one in Middle and one in
        // Left. p1 Middle against p2 Left returns -1, so Middle acts first. A main-team hero tied
        // with an opponent hero always comes first.
        heroes.Sort((Hero p1, Hero p2) => {
            if (p1 == p2) {
                return 0;
            }
            if (p1.TimeToReady() == p2.TimeToReady()) {

                if (p1.CurrentTeam.Position == TeamPosition.Main && p2.CurrentTeam.Position == TeamPosition.Opponent) {
                    return -1;
                }
                else if (p1.CurrentTeam.Position == TeamPosition.Opponent && p2.CurrentTeam.Position == TeamPosition.Main) {
                    return 1;
                }
                else { //Same team.
                    if (p1.CurrentLane == Hero.Lane.Right) {
                        return -1;
                    }
                    else if (p1.CurrentLane == Hero.Lane.Middle) {
                        if (p2.CurrentLane == Hero.Lane.Right) {
                            return 1;
                        }
                        return -1;
                    } 
                    else if (p1.CurrentLane == Hero.Lane.Left) {
                        if (p2.CurrentLane == Hero.Lane.Extra) {
                            return -1;
                        }
                        return 1;
                    }
                    else if (p1.CurrentLane == Hero.Lane.Extra) {
                        return 1;
                    }
                }
                return 0;
            }
            // Without a tie, the hero with the shorter TimeToReady acts first.
            return p1.TimeToReady().CompareTo(p2.TimeToReady());
        });
    }
}
