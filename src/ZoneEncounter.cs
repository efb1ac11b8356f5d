/*
 * Manages one clickable encounter spot on the zone map: which visual it shows (duel actor, mound
 * or marker), which duels it can start, and its arrow. A profile feeds Load, and Save writes the
 * same fields back. CalculateRandomEncounter turns a Random spot into Nothing, Mound or Duel, and
 * a Duel roll narrows Duels to a single entry through ReloadRandomDuelActor. Clicking the arrow
 * marks this spot as the ZoneManager's current encounter and fires the PlayMaker event
 * "AdvanceEncounter". StartEncounter then records story progress, saves and runs the duel, dig or
 * story step that fits the type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using DisableLogging;
using HutongGames.PlayMaker;

public class ZoneEncounter : ZoneActor
{
    /// <summary>
    /// Random is a pending state that CalculateRandomEncounter resolves into one of the other three
    /// values.
    /// </summary>
    public enum EncounterType
    {
        Nothing,
        Duel,
        Mound,
        Random
    }

    [System.Serializable]
    public class ZoneEncounterProfile : ZoneActorProfile
    {
        public EncounterType Type;
        public List<string> Duels;
        public bool Arrow = true;
        public ZoneArrow.ArrowType ArrowType;
        public Actor.Direction ArrowDirection;
    }

    public const int StaminaPerEncounter = 1;

    [SerializeField, HideInInspector]
    private EncounterType internalEncounter;
    [SerializeField]
    private List<string> internalDuels = new List<string>();

    public bool UseArrow;
    public ZoneArrow.ArrowType ArrowType;
    public Actor.Direction ArrowDirection;

    public ZoneArrow Arrow;
    public GameObject Marker;
    public GameObject Mound;

    private PlayMakerFSM fsm;

    public EncounterType Encounter
    {
        get { return internalEncounter; }
        // Returns early when the value is unchanged, so object visibility is only rebuilt on a
        // real change.
        set
        {
            if (internalEncounter == value)
                return;
            internalEncounter = value;

            // All three visuals are hidden first so that at most one is shown: Duel shows the
            // actor, Mound the mound, Random the marker, and Nothing leaves all hidden.
            ActorObject.SetActive(false);
            Marker.SetActive(false);
            Mound.SetActive(false);

            switch (internalEncounter)
            {
                case EncounterType.Duel:
                    ActorObject.SetActive(true);
                    break;
                case EncounterType.Mound:
                    Mound.SetActive(true);
                    break;
                case EncounterType.Random:
                    Marker.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the live list, so callers that change it change this encounter's duel options.
    /// </summary>
    public List<string> Duels
    {
        get { return internalDuels; }
    }

    void Start()
    {
        Arrow.OnClick += HandleArrowClick;
    }

    void OnDestroy()
    {
        Arrow.OnClick -= HandleArrowClick;
    }

    public override bool Load(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        // The base load runs even when the profile has the wrong type; in that case false is
        // returned instead of its result.
        bool baseResult = base.Load(zoneObjectProfile, zoneContainer);

        // Check for erroneous object
        if (zoneObjectProfile is ZoneEncounterProfile)
        {
            ZoneEncounterProfile encounterProfile = zoneObjectProfile as ZoneEncounterProfile;

            // The profile's list object is shared rather than copied, so later changes to Duels
            // also show up in the profile.
            internalDuels = encounterProfile.Duels;

            // Assigning through the property updates the visuals, but if the stored type equals
            // the current one the setter returns early and visibility stays as it was.
            Encounter = encounterProfile.Type;

            UseArrow = encounterProfile.Arrow;
            ArrowType = encounterProfile.ArrowType;
            ArrowDirection = encounterProfile.ArrowDirection;
            RefreshArrow();

            // Move to encounters container
            transform.SetParent(zoneContainer.EncountersContainer.transform, true);

            return baseResult;
        }
        else
            return false;
    }

    public override void Save(ZoneObjectProfile zoneObjectProfile)
    {
        base.Save(zoneObjectProfile);

        ZoneEncounterProfile encounterProfile = zoneObjectProfile as ZoneEncounterProfile;

        encounterProfile.Type = internalEncounter;
        // Writes back the same list reference that this encounter holds.
        encounterProfile.Duels = internalDuels;

        encounterProfile.Arrow = UseArrow;
        encounterProfile.ArrowType = ArrowType;
        encounterProfile.ArrowDirection = ArrowDirection;
    }

    /// <summary>
    /// The thresholds are percentages on a 0–100 scale. Say RandomNothing is 30 and RandomMound is
    /// 20: a sample of 25 gives Nothing, 40 gives Mound and 70 gives Duel. Types other than Random
    /// are returned unchanged.
    /// </summary>
    public EncounterType CalculateRandomEncounter()
    {
        float randomNothing = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("RandomNothing"), CultureInfo.InvariantCulture);
        float randomMound = float.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("RandomMound"), CultureInfo.InvariantCulture);

        if (Encounter == EncounterType.Random)
        {
            float sample = Random.Range(0.0f, 100.0f);

            if (sample < randomNothing)
                Encounter = EncounterType.Nothing;
            else if (sample < randomNothing + randomMound)
                Encounter = EncounterType.Mound;
            else
            {
                Encounter = EncounterType.Duel;
                // The duel actor is picked only after the type has become Duel, so the actor shown
                // matches the chosen duel.
                ReloadRandomDuelActor();
            }
        }

        return Encounter;
    }

    /// <summary>
    /// Duels needs at least one entry here. It keeps one random duel, drops the rest and rebuilds
    /// the actor as that duel's displayed opponent hero using the current mastery.
    /// </summary>
    public void ReloadRandomDuelActor()
    {
        string randomDuel = Duels[Random.Range(0, Duels.Count)];

        // Narrowing Duels to exactly one entry is what lets StartEncounter start the duel, since
        // it requires a count of 1.
        Duels.Clear();
        Duels.Add(randomDuel);

        DuelDataManager.DuelData currentDuelData = BanditsSingleton<DuelDataManager>.Instance.FindDuel(randomDuel, BanditsSingleton<GameManager>.Instance.CurrentMastery);
        int opponentShowIndex = 0; //Only show hero on stage if possible, else show enemy hero
        if (currentDuelData.Opponents.Count > 1)
            opponentShowIndex = 1;
        //Set Character, Tier, and Skin
        Type = Actor.Type.Character;
        CharacterDataManager.HeroData heroData = BanditsSingleton<CharacterDataManager>.Instance.FindHero(currentDuelData.Opponents[opponentShowIndex].Hero);
        Profile.Character = heroData.ClassData.Character.Character;
        Profile.CharacterSkin = heroData.Skin;

        //Reload
        Reload();
        RefreshDirection();
    }

    public void RefreshArrow()
    {
        if (UseArrow)
        {
            Arrow.gameObject.SetActive(true);
            Arrow.SetType(ArrowType);
            Arrow.FaceDirection(ArrowDirection);
        }
        else
        {
            Arrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Must be called before the arrow is clicked, because AdvanceEncounter sends its event through
    /// this FSM.
    /// </summary>
    public void AssignFSM(PlayMakerFSM fsm)
    {
        this.fsm = fsm;
        // Passing false keeps the FSM's local transform values under this encounter.
        this.fsm.transform.SetParent(transform, false);
        this.fsm.name = "FSM" + gameObject.name;
    }

    public void StartEncounter(string nextStory)
    {
        // Without a current encounter the next story is stored with an empty encounter name;
        // otherwise the encounter's object name is stored and the selection is cleared.
        if (BanditsSingleton<ZoneManager>.Instance.CurrentEncounter == null)
        {
            BanditsSingleton<PlayerManager>.Instance.SetRegionProgressNextStory(nextStory, string.Empty);
        }
        else
        {
            BanditsSingleton<PlayerManager>.Instance.SetRegionProgressNextStory(nextStory, BanditsSingleton<ZoneManager>.Instance.CurrentEncounter.gameObject.name);
            BanditsSingleton<ZoneManager>.Instance.CurrentEncounter = null;
        }

        // Progress is saved before the encounter runs.
        BanditsSingleton<PlayerManager>.Instance.Save();

        // A Random type has no case here, so nothing starts for it.
        switch (Encounter)
        {
            case EncounterType.Duel:

                //Start duel if there is a valid duel count
                if (Duels.Count == 1)
                    BanditsSingleton<GameManager>.Instance.StartCampaignDuel(BanditsSingleton<DuelDataManager>.Instance.FindDuel(Duels[0], BanditsSingleton<GameManager>.Instance.CurrentMastery));
                else
                    DisableLogging.Logger.LogWarning("ZoneEncounter::StartEncounter(void): Encounter attempted to start a duel with an invalid number of duel options.");

                break;

            case EncounterType.Mound:

                //Find treasure change component
                ZoneTreasure treasure = GetComponentInChildren<ZoneTreasure>();
                // Requires a ZoneTreasure on this object or one of its children.
                treasure.StartDigSequence(this);

                break;

            case EncounterType.Nothing:

                BanditsSingleton<ZoneManager>.Instance.ContinueStory();

                break;
        }
    }

    public void ToggleEncounterArrow(bool toggle)
    {
        Arrow.ToggleArrow(toggle);
    }

    /// <summary>
    /// The encounter is marked current before the FSM advances, so StartEncounter can read its name
    /// later.
    /// </summary>
    void HandleArrowClick()
    {
        //Set the current encounter
        BanditsSingleton<ZoneManager>.Instance.CurrentEncounter = this;

        AdvanceEncounter();
    }

    public void AdvanceEncounter()
    {
        fsm.Fsm.Event("AdvanceEncounter");
    }
}
