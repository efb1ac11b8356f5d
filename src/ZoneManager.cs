/*
 * Runs the zone scene: it builds or restores the player's region progress, drives the story, and
 * swaps between the world and a duel scene loaded additively. On Start it picks between an editor
 * checkpoint, saved progress for this region, or a fresh roll of every encounter's type, mound
 * loot and keys. The chosen states are then applied to the ZoneEncounter objects under the
 * WorldSerializer. After the scene-loaded event it starts the current story. Duel start and end
 * events from GameManager hide and restore the world, advance progress and restart the story after
 * a fade. It also records collected treasures and raises OnTreasureChange when they change.
 */
using UnityEngine;
using I2.Loc;
using DisableLogging;
using System.Collections.Generic;
using System.Globalization;


public class ZoneManager : BanditsSceneSingleton<ZoneManager>
{
    public delegate void ZoneManagerDelegate();
    /// <summary>
    /// Raised by InvokeTreasureChange, which AddTreasureReward calls after each collected treasure.
    /// </summary>
    public event ZoneManagerDelegate OnTreasureChange;

    public GameObject WorldRoot;
    public GameObject InterfaceRoot;
    public ZoneActor Leader
    {
        get;
        set;
    }

    //Prevent weirdness during story
    public bool EnableCollectEffects
    {
        get;
        set;
    }

    public bool EnableStaminaEffects
    {
        get;
        set;
    }

    [SerializeField]
    private StaminaBar staminaBar;
    [SerializeField]
    private ManaBar manaBar;

    /// <summary>
    /// This member is to keep track of what encounter the hero has selected
    /// </summary>
    public ZoneEncounter CurrentEncounter
    {
        get;
        set;
    }

    /// <summary>
    /// Subscribes to the GameManager duel events here; OnDestroy removes the same handlers.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        EnableCollectEffects = true;
        EnableStaminaEffects = true;

        //Register events
        BanditsSingleton<GameManager>.Instance.OnAdditiveDuelStart += HandleAdditiveDuelStart;
        BanditsSingleton<GameManager>.Instance.OnAdditiveDuelEnd += HandleAdditiveDuelEnd;
    }

    void Start()
    {
        //Begin serialization
        BanditsSingleton<WorldSerializer>.Instance.Begin();

        // With UseRegionProgress off, progress is always rebuilt from scratch.
        if (BanditsSingleton<DebugProfile>.Instance.UseRegionProgress)
        {
            //Check for a profile in editor
            if (Application.isEditor && CampaignEditorManager.Initialized && !string.IsNullOrEmpty(BanditsSingleton<CampaignEditorManager>.Instance.Checkpoint))
            {
                // An editor checkpoint sets the mastery before NewRegionProgress runs, so new
                // progress is rolled for that mastery.
                BanditsSingleton<GameManager>.Instance.CurrentMastery = BanditsSingleton<CampaignEditorManager>.Instance.Mastery;
                NewRegionProgress();
                BanditsSingleton<PlayerManager>.Instance.SetRegionProgressNextStory(BanditsSingleton<CampaignEditorManager>.Instance.Checkpoint);
                // Clearing the checkpoint makes it apply only once.
                BanditsSingleton<CampaignEditorManager>.Instance.Checkpoint = null;
                // A second advance moves progress onto the checkpoint story, after
                // NewRegionProgress has already advanced onto Story0.
                BanditsSingleton<PlayerManager>.Instance.AdvanceRegionProgress();
                RefreshRegionProgress();
            }
            else if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress() && BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID == BanditsSingleton<GameManager>.Instance.Region.ID)
            {
                //If there is already created encounter states, refresh from it
                RefreshRegionProgress();
            }
            else
            {
                //Create new, if there is nothing created OR it is the wrong region
                NewRegionProgress();
                // Saved progress is only reused when it belongs to the region being entered;
                // otherwise it is replaced.
                RefreshRegionProgress();
            }
        }
        else
        {
            NewRegionProgress();
            RefreshRegionProgress();
        }

        //Start when scene is loaded
        BanditsSingleton<SceneManager>.Instance.OnSceneLoaded += HandleSceneLoaded;
        // The story is only set up here; it starts later in HandleSceneLoaded.
        BanditsSingleton<DefaultStoryDelegate>.Instance.SetupStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCurrentStory);

        //Start Duel scene additive
        Application.LoadLevelAdditive("DuelScene");

        //Enter the region with transition/audio
        EnterRegion();

        //Toggle appropriate HUD element
        if (BanditsSingleton<GameManager>.Instance.IsCurrentEventZone)
            staminaBar.gameObject.SetActive(false);
        else
            manaBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unsubscribes only while GameManager is still initialized.
    /// </summary>
    protected override void OnDestroy()
    {
        //Unregister if game manager exists
        base.OnDestroy();
        if (BanditsSingleton<GameManager>.Initialized)
        {
            BanditsSingleton<GameManager>.Instance.OnAdditiveDuelStart -= HandleAdditiveDuelStart;
            BanditsSingleton<GameManager>.Instance.OnAdditiveDuelEnd -= HandleAdditiveDuelEnd;
        }
    }

    /// <summary>
    /// The handler removes itself, so the story starts once per scene load.
    /// </summary>
    void HandleSceneLoaded()
    {
        //Unregister
        BanditsSingleton<SceneManager>.Instance.OnSceneLoaded -= HandleSceneLoaded;

        StartStory();
    }

    void StartStory()
    {
        //Start the Story
        BanditsSingleton<DefaultStoryDelegate>.Instance.StartStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCurrentStory);

        // When the stamina resource is at zero, a notification is queued after the story starts.
        if (BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.StaminaID) == 0)
        {
            BanditsSingleton<TopNotification>.Instance.AddBasicNotification(ScriptLocalization.Get("Other/OutOfWater"));
        }
    }

    /// <summary>
    /// The audio event name is the region's audio key with "_play" appended; ExitRegion appends
    /// "_stop".
    /// </summary>
    public void EnterRegion()
    {
        //Play the audio for the transition
        S13Audio.AudioManager.Instance.InvokeEvent(BanditsSingleton<GameManager>.Instance.Region.Audio + "_play");
    }

    public void ExitRegion()
    {
        //Stop the audio for the transition
        S13Audio.AudioManager.Instance.InvokeEvent(BanditsSingleton<GameManager>.Instance.Region.Audio + "_stop");
    }

    /// <summary>
    /// Resets the profile's region progress, starts it at Story0 and rolls a state for each
    /// ZoneEncounter under the WorldSerializer. Then it adds keys, sets attacker health, guarantees
    /// one treasure when possible and saves.
    /// </summary>
    void NewRegionProgress()
    {
        //First clean up old box and discard the profile
        BanditsSingleton<PlayerManager>.Instance.ResetRegionProgress();

        //Populate new data
        BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionID = BanditsSingleton<GameManager>.Instance.Region.ID;
        BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionMastery = BanditsSingleton<GameManager>.Instance.CurrentMastery;
        // A new run always starts with a duel count of 1.
        BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionDuelCount = 1;

        BanditsSingleton<PlayerManager>.Instance.SetRegionProgressNextStory("Story0");

        BanditsSingleton<PlayerManager>.Instance.AdvanceRegionProgress();

        //Setup encounter states after stories and all populated
        foreach (ZoneEncounter encounter in BanditsSingleton<WorldSerializer>.Instance.GetComponentsInChildren<ZoneEncounter>())
        {
            // States are matched to encounters by game object name, as RefreshRegionProgress reads
            // them back.
            RegionProgress.EncounterState state = new RegionProgress.EncounterState();
            state.EncounterName = encounter.gameObject.name;
            state.EncounterActive = true;

            //Determine what type of encounter
            state.EncounterType = encounter.CalculateRandomEncounter();

            //Calculate treasures and resource rewards (if a mound)
            if (state.EncounterType == ZoneEncounter.EncounterType.Mound)
            {
                // A multiplier applied to the extra-loot chance after each roll, so each later
                // roll is less likely.
                float chanceDelta = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigChanceRewardDelta"), CultureInfo.InvariantCulture);
                float[] data =
                {
                    float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigChanceNormalChest"), CultureInfo.InvariantCulture),
                    float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigChanceRareChest"), CultureInfo.InvariantCulture),
                    float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigChanceResource"), CultureInfo.InvariantCulture)
                };

                // Each mound gets up to three loot rolls. With a delta of 0.5, roll 0 always
                // succeeds, roll 1 needs a sample under 50 and roll 2 a sample under 25. A failed
                // roll doesn't end the loop.
                float currentProb = 100.0f;
                for (int i = 0; i < 3; ++i)
                {
                    float sample = UnityEngine.Random.Range(0.0f, 100.0f);

                    if (i == 0 || sample < currentProb)
                    {
                        // Picks value 0, 1 or 2 using the weights in data: 0 adds a normal chest,
                        // 1 a rare chest, anything else a resource.
                        DiscreteFinitePDF pdf = new DiscreteFinitePDF(0, 2, data);
                        int value = pdf.Sample();

                        //Normal & Rare Chest
                        if (value == 0)
                            state.AddEncounterTreasure(ZoneDataManager.Treasure.Normal);
                        else if (value == 1)
                            state.AddEncounterTreasure(ZoneDataManager.Treasure.Rare);
                        //Resource
                        else
                        {
                            //Determine the resource
                            float[] dataResource =
                            {
                                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceCopperNormal"), CultureInfo.InvariantCulture),
                                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceCopperRare"), CultureInfo.InvariantCulture),
                                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceEssenceNormal"), CultureInfo.InvariantCulture),
                                float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigResourceEssenceRare"), CultureInfo.InvariantCulture)
                            };

                            // Picks among four options: copper normal, copper rare, essence normal
                            // and essence rare. The reward and its equation come from the same
                            // key.
                            DiscreteFinitePDF pdfResource = new DiscreteFinitePDF(0, 3, dataResource);
                            int valueResource = pdfResource.Sample();

                            //Determine id, and equation
                            RewardDataManager.RewardData data2 = null;
                            int amount = 0;
                            EquationParser parser = null;

                            if (valueResource == 0)
                            {
                                data2 = BanditsSingleton<RewardDataManager>.Instance.FindReward("Copper");
                                parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceCopperNormal");
                            }
                            else if (valueResource == 1)
                            {
                                data2 = BanditsSingleton<RewardDataManager>.Instance.FindReward("Copper");
                                parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceCopperRare");
                            }
                            else if (valueResource == 2)
                            {
                                data2 = BanditsSingleton<RewardDataManager>.Instance.FindReward("Essence");
                                parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceEssenceNormal");
                            }
                            else if (valueResource == 3)
                            {
                                data2 = BanditsSingleton<RewardDataManager>.Instance.FindReward("Essence");
                                parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("DigResourceEssenceRare");
                            }

                            // Event zones take the level from the mastery's event offset; other
                            // zones take it from the region's per-mastery boost, indexed by the
                            // mastery's integer value.
                            if (BanditsSingleton<GameManager>.Instance.IsCurrentEventZone)
                                parser.SetParam("level", EventDataManager.CalculateLevelOffset(BanditsSingleton<GameManager>.Instance.CurrentMastery));
                            else
                                parser.SetParam("level", BanditsSingleton<GameManager>.Instance.Region.LevelBoostPerMastery[(int)BanditsSingleton<GameManager>.Instance.CurrentMastery]);

                            // The equation result is truncated toward zero by the int cast.
                            amount = (int)parser.Evaluate();

                            state.AddEncounterResourceReward(new RegionProgress.EncounterState.ResourceReward(data2.ID, amount));
                        }
                    }

                    currentProb *= chanceDelta;
                }
            }

            //Save
            BanditsSingleton<PlayerManager>.Instance.AddEncounterState(state);
        }

        //Here add keys to mounds if they are acceptable spots per region
        //Check for all rewards up to now AND the amount of mounds remaining
        if (!BanditsSingleton<GameManager>.Instance.IsCurrentEventZone)
        {
            // Keys are only placed outside event zones, and only at Silver, Gold or Champion
            // mastery.
            if (BanditsSingleton<GameManager>.Instance.CurrentMastery == ZoneDataManager.Mastery.Silver 
                || BanditsSingleton<GameManager>.Instance.CurrentMastery == ZoneDataManager.Mastery.Gold
                || BanditsSingleton<GameManager>.Instance.CurrentMastery == ZoneDataManager.Mastery.Champion)
            {
                //Find the amount of mound based rewards
                List<ZoneDataManager.MasteryData> masteries = BanditsSingleton<GameManager>.Instance.Zone.FindMasteries(BanditsSingleton<GameManager>.Instance.CurrentMastery);
                int totalMoundRewards = 0;
                for (int i = 0; i < masteries.Count; i++)
                {
                    totalMoundRewards += masteries[i].Amount;
                }
                //Remove resource masteries
                int totalResourceRewards = BanditsSingleton<PlayerManager>.Instance.FindMasteryRewards(BanditsSingleton<GameManager>.Instance.Zone.ID, BanditsSingleton<GameManager>.Instance.CurrentMastery).Count;
                // The keys still available are the mastery reward amounts for this mastery minus
                // the rewards the player already holds for this zone and mastery.
                int totalRewards = totalMoundRewards - totalResourceRewards;

                //data
                float chanceKeyFirst = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigKeyFirst"), CultureInfo.InvariantCulture);
                float chanceKeyDiminishing = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("DigKeyDiminishing"), CultureInfo.InvariantCulture);

                // The key chance is a fraction on a 0–1 scale, unlike the 0–100 loot rolls. With a
                // first chance of 0.8 and a diminishing factor of 0.5, keys are placed with
                // chances 0.8, 0.4 and 0.2 until a roll fails or no rewards remain.
                while (totalRewards > 0)
                {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < chanceKeyFirst)
                    {
                        chanceKeyFirst *= chanceKeyDiminishing;
                        --totalRewards;

                        //Key
                        RegionProgress.EncounterState toKeyState = BanditsSingleton<PlayerManager>.Instance.RandomEncounterStateForType(ZoneEncounter.EncounterType.Mound);
                        // With no mound state to take a key, key placement stops.
                        if (toKeyState == null)
                            break;
                        // A mound holds at most three items, so a full one loses a random item
                        // before the key goes in.
                        if (toKeyState.EncounterTreasures.Count + toKeyState.EncounterRewards.Count + toKeyState.EncounterResourceRewards.Count == 3)
                            toKeyState.RemoveRandom();
                        toKeyState.AddEncounterTreasure(ZoneDataManager.Treasure.Key);
                    }
                    else
                        break;
                }
            }
        }

        //Make sure health and mana are full during start
        for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers.Count; ++i)
        {
            HeroProfile h = BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers[i];

            //Validate hero
            if (!BanditsUtils.ValidHeroProfile(h))
                continue;

            // Each valid attacker's health state is set to the value HeroData.Health computes for
            // that hero.
            CharacterDataManager.HeroData data = BanditsSingleton<CharacterDataManager>.Instance.FindHero(h.HeroClass, h.HeroTier);
            BanditsSingleton<PlayerManager>.Instance.SetHealthState(i, data.Health(h)); //Max out the health level
        }

        //Make sure there is at least 1 treasure during edge case
        bool treasureFound = false;
        // Checks whether any encounter state received a treasure during the rolls above.
        for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionEncounterStates.Count; i++)
        {
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionEncounterStates[i].EncounterTreasures.Count > 0)
            {
                treasureFound = true;
                break;
            }
        }
        if (!treasureFound)
        {
            RegionProgress.EncounterState toKeyState = BanditsSingleton<PlayerManager>.Instance.RandomEncounterStateForType(ZoneEncounter.EncounterType.Mound);
            // If no treasure was rolled, a random mound gets one normal chest, trimmed first if it
            // is full. If there is no mound, nothing is added.
            if (toKeyState != null && toKeyState.EncounterTreasures.Count == 0)
            {
                if (toKeyState.EncounterTreasures.Count + toKeyState.EncounterRewards.Count + toKeyState.EncounterResourceRewards.Count == 3)
                    toKeyState.RemoveRandom();
                toKeyState.AddEncounterTreasure(ZoneDataManager.Treasure.Normal);
            }
        }


        //Save
        BanditsSingleton<PlayerManager>.Instance.Save();
    }

    /// <summary>
    /// Applies stored states to the scene by object name: active flag and encounter type.
    /// </summary>
    void RefreshRegionProgress()
    {
        //Load all encounter states
        foreach (ZoneEncounter encounter in BanditsSingleton<WorldSerializer>.Instance.GetComponentsInChildren<ZoneEncounter>())
        {
            RegionProgress.EncounterState state = BanditsSingleton<PlayerManager>.Instance.FindEncounterState(encounter.gameObject.name);

            //State and special duel loading
            encounter.gameObject.SetActive(state.EncounterActive);
            // The Random check must run before the type is assigned, because afterwards the
            // encounter no longer reads as Random. Its duel actor is rebuilt here since
            // CalculateRandomEncounter's pick is not restored.
            if (encounter.Encounter == ZoneEncounter.EncounterType.Random && state.EncounterType == ZoneEncounter.EncounterType.Duel)
                encounter.ReloadRandomDuelActor();
            encounter.Encounter = state.EncounterType;
        }
    }

    /// <summary>
    /// Progress is advanced before the story is set up, so the new current story is the one that
    /// starts.
    /// </summary>
    public void ContinueStory()
    {
        //Advance the progress AND the story coherantly
        BanditsSingleton<PlayerManager>.Instance.AdvanceRegionProgress();
        BanditsSingleton<DefaultStoryDelegate>.Instance.SetupStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCurrentStory);

        StartStory();
    }

    /// <summary>
    /// A missing or empty reward name stores a plain treasure. A name that isn't found logs a
    /// warning and falls back to the same plain treasure.
    /// </summary>
    public void AddTreasureReward(ZoneDataManager.Treasure treasureType, string rewardName = null)
    {

        if (string.IsNullOrEmpty(rewardName))
            BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.AddCollectedTreasure(new RegionProgress.CollectedTreasure(treasureType));
        else
        {
            RewardDataManager.RewardData rewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward(rewardName);

            if (rewardData == null)
            {
                DisableLogging.Logger.LogWarning("ZoneProgressManager::AddReasure(ZoneDataManager.Treasure, string): Reward was specified but not found.");
                BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.AddCollectedTreasure(new RegionProgress.CollectedTreasure(treasureType));
            }
            else
                BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.AddCollectedTreasure(new RegionProgress.CollectedTreasure(treasureType, rewardData.ID));
        }

        // Listeners are notified after every addition, whichever branch ran.
        InvokeTreasureChange();
    }

    /// <summary>
    /// Counts collected treasures of the given type with a linear scan.
    /// </summary>
    public int TreasureCount(ZoneDataManager.Treasure treasureType)
    {
        int count = 0;
        for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCollectedTreasures.Count; i++)
        {
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCollectedTreasures[i].Type == treasureType)
                ++count;
        }
        return count;
    }

    public void InvokeTreasureChange()
    {
        if (OnTreasureChange != null)
            OnTreasureChange();
    }

    /// <summary>
    /// Hides the world and HUD roots and stops the region audio while the duel scene runs.
    /// </summary>
    void HandleAdditiveDuelStart()
    {
        //Transition
        DuelTransition(true);

        //Stop exiting audio
        ExitRegion();
    }

    /// <summary>
    /// Reactivates every direct child of the actors container, shows the world again, advances
    /// progress and sets up the next story. It then refreshes the treasure HUD, fades in and
    /// replays the region audio.
    /// </summary>
    void HandleAdditiveDuelEnd()
    {
        //Transition
        foreach (Transform actorTransform in BanditsSingleton<WorldSerializer>.Instance.ZoneContainer.ActorsContainer.transform)
        {
            actorTransform.gameObject.SetActive(true);
        }
        BanditsSingleton<ZoneManager>.Instance.DuelTransition(false);

        //Advance
        BanditsSingleton<PlayerManager>.Instance.AdvanceRegionProgress();

        //Story delegate advance
        BanditsSingleton<DefaultStoryDelegate>.Instance.SetupStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.RegionProgress.RegionCurrentStory);

        //Update treasure if possible
        BanditsSingleton<TreasureHUD>.Instance.RefreshTreasure();

        //Make sure to fade in
        BanditsSingleton<CameraFade>.Instance.OnFadeComplete += HandleFadeInComplete;
        // The story doesn't start here; HandleFadeInComplete starts it once the fade finishes.
        BanditsSingleton<CameraFade>.Instance.StartFade(new Color(0,0,0,0), 0.5f, true);

        EnterRegion();
    }

    /// <summary>
    /// The handler unsubscribes itself first so later fades don't start the story again.
    /// </summary>
    void HandleFadeInComplete()
    {
        BanditsSingleton<CameraFade>.Instance.OnFadeComplete -= HandleFadeInComplete;

        StartStory();
    }

    /// <summary>
    /// Shows or hides the world and interface roots together: true hides both for a duel, false
    /// shows both.
    /// </summary>
    public void DuelTransition(bool toDuel)
    {
        WorldRoot.gameObject.SetActive(!toDuel);
        InterfaceRoot.SetActive(!toDuel);
    }
}
