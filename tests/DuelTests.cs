using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DuelTests
{
    /// <summary>A new player's team starts a town duel, as the StartDuel action and the debug menu start one.</summary>
    public static HeroProfile[] StartTownDuel(string duelName, params string[] heroClasses)
    {
        return StartTownDuel(duelName, ZoneDataManager.Mastery.All, heroClasses);
    }

    private static HeroProfile[] StartTownDuel(string duelName, ZoneDataManager.Mastery mastery, params string[] heroClasses)
    {
        return StartTownDuel(duelName, mastery, CharacterDataManager.Tier.Novice, heroClasses);
    }

    private static HeroProfile[] StartTownDuel(string duelName, ZoneDataManager.Mastery mastery, CharacterDataManager.Tier tier, params string[] heroClasses)
    {
        Game.NewPlayer();
        Game.Boot();
        HeroProfile[] heroes = new HeroProfile[heroClasses.Length];
        for (int i = 0; i < heroClasses.Length; ++i)
        {
            heroes[i] = PlayerManager.Instance.AddHeroRaw(heroClasses[i], tier);
            PlayerManager.Instance.AssignAttacker(heroes[i], i);
        }
        GameManager.Instance.StartTownDuel(DuelDataManager.Instance.FindDuel(duelName, mastery), 0);
        WaitForDuelStart();
        return heroes;
    }

    /// <summary>Runs until DuelScene is loaded and its duel under way, then settles it.</summary>
    public static void WaitForDuelStart()
    {
        if (!Host.RunUntil(() => Host.LoadedLevelName == "DuelScene" && DuelManager.Initialized && !DuelManager.Instance.Paused, 60))
        {
            throw new TimeoutException("The duel did not start: " + string.Join("\n", Host.Errors));
        }
        Settle();
    }

    /// <summary>Surrenders, as the surrender button and its popup's confirm do.</summary>
    public static void Surrender()
    {
        Game.Tap("DuelUI/Surrender");
        GameObject.Find("Popups/SurrenderPopup/Background/Content/Anchor/SurrenderButton").GetComponent<tk2dUIItem>().SimulateClick();
    }

    /// <summary>The duel draws its seed and the heroes' first ready values from the clock: a test starts them over.</summary>
    private static void Settle()
    {
        UnityEngine.Random.seed = 1000;
        foreach (Hero hero in DuelManager.Instance.mainTeam.Heroes.Concat(DuelManager.Instance.opponentTeam.Heroes))
        {
            hero.CurrentReady = 0;
        }
    }

    [Fact]
    public void ATownDuelSetsTheTeamAndTheDuelsOpponentsInTheirLanes()
    {
        StartTownDuel("TrainingDuel", "Thief", "Orderly");

        Assert.Equal(new[] { "Thief", "Orderly" }, DuelManager.Instance.mainTeam.Heroes.Select(x => x.HeroClass));
        Assert.Equal(new[] { "Bandit", "Bandit" }, DuelManager.Instance.opponentTeam.Heroes.Select(x => x.HeroClass));
        Assert.All(DuelManager.Instance.opponentTeam.Heroes, x => Assert.Equal(1, x.DuelProfile.HeroProfile.HeroLevel));
        Assert.All(DuelManager.Instance.mainTeam.Heroes, x => Assert.True(x.CurrentHealth == x.MaxHealth && x.MaxHealth > 0));
        Assert.Equal(int.Parse(GeneralDataManager.Instance.FindValue("EnergyStart")), DuelManager.Instance.mainTeam.Energy);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AutoBattleFightsToTheEndAndAWinPaysExperienceThenReturnsToTown()
    {
        HeroProfile[] heroes = StartTownDuel("TrainingDuel", "Thief", "Orderly");
        int townXP = PlayerManager.Instance.ProfileData.TownProfile.TownXP;
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(DuelManager.Instance.IsAutoBattle);
        Host.RunFor(2);
        Game.Tap("DuelUI/AutoBattle/Stop");
        Assert.False(DuelManager.Instance.IsAutoBattle);
        WaitForTurn(DuelManager.Instance.mainTeam);
        Game.Tap("DuelUI/AutoBattle");

        Assert.True(DuelManager.Instance.IsAutoBattle);
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
        Assert.Equal(DuelManager.DuelResult.MainWin, DuelManager.Instance.duelResult);
        Assert.All(heroes, x => Assert.Equal(20, x.HeroXP));
        Assert.Equal(townXP + 10, PlayerManager.Instance.ProfileData.TownProfile.TownXP);
        Game.Tap("DuelOverLayer/Return");
        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene", 30));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void TheDuelMetricWritesEachSessionsHealthOverTimeAndResultToAFile()
    {
        StartTownDuel("TrainingDuel", "Thief", "Orderly");
        // Counts is set in DuelScene's inspector before the scene starts; the test sets it and starts the metric over.
        DuelMetric.Instance.Counts = 2;
        typeof(DuelMetric).GetMethod("Start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(DuelMetric.Instance, null);
        float fps = Hero.targetFPS;
        DuelMetric.Instance.InitiateDuel();
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
        Hero.targetFPS = fps;

        string[] lines = System.IO.File.ReadAllLines(Application.persistentDataPath + "/duelMetric.txt");
        Assert.Equal("session,0,MainWin", lines[0]);
        Assert.Contains(lines, x => x.StartsWith("session,1,"));
        Assert.Contains(lines, x => x.EndsWith(",Left,Thief,Novice,1"));
        Assert.Contains(lines, x => x.StartsWith("health,") && x.Split(',').Length > 2);
    }

    private static Hero WaitForTurn(Team team)
    {
        Hero ready = null;
        DuelManager.DuelManagerHeroDelegate onReady = hero => ready = hero;
        DuelManager.Instance.OnHeroReady += onReady;
        Assert.True(Host.RunUntil(() => ready != null && ready.CurrentTeam == team && !DuelManager.Instance.IsBusy(), 120));
        DuelManager.Instance.OnHeroReady -= onReady;
        return ready;
    }

    [Fact]
    public void ThePlayersAbilityShowsItsTargetsAndATapCastsItForItsEnergy()
    {
        StartTownDuel("TrainingDuel", "Thief");
        Hero thief = WaitForTurn(DuelManager.Instance.mainTeam);
        int energy = DuelManager.Instance.mainTeam.Energy;
        Hero target = DuelManager.Instance.opponentTeam.Heroes.First(x => x.CurrentHealth > 0);
        int health = target.CurrentHealth;
        Game.Tap("DuelUI/Ability1");

        Assert.True(target.HeroButton.IsSelectionActive());
        Assert.False(thief.HeroButton.IsSelectionActive());
        target.GetComponent<tk2dUIItem>().SimulateClick();

        Assert.Equal(energy - 2, DuelManager.Instance.mainTeam.Energy);
        Assert.True(target.CurrentHealth < health);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AScoutThiefAndOrderlyAdeptsWinOnAutoBattleWithTheScoutsStatusShownAndItsFoxBiting()
    {
        StartTownDuel("TrainingDuel", ZoneDataManager.Mastery.All, CharacterDataManager.Tier.Adept, "Scout");
        WaitForTurn(DuelManager.Instance.mainTeam);
        Assert.True(DuelUIManager.Instance.PlayerStatus.StatusContainer.childCount > 0);
        Assert.Empty(Host.Errors);
        StartTownDuel("TrainingDuel", ZoneDataManager.Mastery.All, CharacterDataManager.Tier.Adept, "Scout", "Thief", "Orderly");
        UnityEngine.Random.seed = 3;
        Game.Tap("DuelUI/AutoBattle");
        bool fox = false;

        Assert.True(Host.RunUntil(() => (fox |= DuelManager.Instance.opponentTeam.Heroes.Any(h => h.CurrentDebuffs.Any(d => d.spellData.Name == "Fox"))) && DuelOverLayer.Instance.IsShown, 600));
        Assert.True(DuelOverLayer.Instance.PlayerWin);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors.Take(3)));
    }

    [Fact]
    public void AnOpponentsTauntLeavesItTheOnlyTargetOfTheOtherTeamsAttack()
    {
        StartTownDuel("TrainingDuel", "Thief");
        Hero taunting = DuelManager.Instance.opponentTeam.Heroes[1];
        DuelManager.Instance.AddSpellCast(taunting, taunting, CharacterDataManager.Instance.FindHero("MegafootVeteran").Spells.Find(x => x.Name == "Roar"));
        WaitForTurn(DuelManager.Instance.mainTeam);
        Game.Tap("DuelUI/Ability1");

        Assert.True(taunting.IsTaunt());
        Assert.True(taunting.HeroButton.IsSelectionActive());
        Assert.False(DuelManager.Instance.opponentTeam.Heroes[0].HeroButton.IsSelectionActive());
    }

    [Fact]
    public void AFirstLossOffersASecondWindWhoseItemRevivesTheTeamAndTheNextLossEndsTheDuel()
    {
        StartTownDuel("BanditAmbush", ZoneDataManager.Mastery.Silver, "Thief");
        int secondWind = ItemDataManager.Instance.SecondWindID;
        PlayerManager.Instance.AddItem(secondWind, 1, Game.Record(), "Test", OverflowType.Inbox, true);
        Game.Tap("DuelUI/AutoBattle");

        Assert.True(Host.RunUntil(() => SecondWindPopup.Instance.Popup.Opened, 600));
        Game.Tap("Popups/SecondWindPopup/Background/Content/Anchor/YesButton");
        Host.RunFor(5);

        Assert.Equal(0, PlayerManager.Instance.FindItemQuantity(secondWind));
        Assert.All(DuelManager.Instance.mainTeam.Heroes, x => Assert.Equal(x.MaxHealth, x.CurrentHealth));
        Assert.Equal(DuelManager.DuelResult.None, DuelManager.Instance.duelResult);
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
        Assert.False(DuelOverLayer.Instance.PlayerWin);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void SurrenderEndsTheDuelAsALoss()
    {
        StartTownDuel("TrainingDuel", "Thief");
        Surrender();

        Assert.True(DuelOverLayer.Instance.IsShown);
        Assert.False(DuelOverLayer.Instance.PlayerWin);
        Assert.False(DuelManager.Instance.IsAutoBattle);
    }

    [Fact]
    public void ADuelBetweenTheShippedHeroesRunsEachSpellFamilyToTheEnd()
    {
        Game.NewPlayer();
        Game.Boot();
        string[] team = { "Thief", "Orderly", "Deputy" };
        for (int i = 0; i < team.Length; ++i)
        {
            PlayerManager.Instance.AssignAttacker(PlayerManager.Instance.AddHeroRaw(team[i], CharacterDataManager.Tier.Adept), i);
        }
        PlayerManager.Instance.EquipMount = 1;
        GameManager.Instance.StartTownDuel(DuelDataManager.Instance.FindDuel("MegafootLair", ZoneDataManager.Mastery.All), 0);
        Assert.True(Host.RunUntil(() => DuelManager.Initialized && !DuelManager.Instance.Paused, 60));
        Settle();
        Game.Tap("DuelUI/AutoBattle");

        Assert.True(Host.RunUntil(() => DuelManager.Instance.duelResult != DuelManager.DuelResult.None, 900));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void AStunnedHeroSkipsItsTurnAndTheStunWearsOff()
    {
        StartTownDuel("TrainingDuel", "Thief");
        Hero bandit = DuelManager.Instance.opponentTeam.Heroes[0];
        Hero thief = DuelManager.Instance.mainTeam.Heroes[0];
        CharacterDataManager.SpellData stun = CharacterDataManager.Instance.FindHero("DeputyAdept").Spells.Find(x => x.Name == "Stun");
        DuelManager.Instance.AddSpellCast(bandit, thief, stun);
        thief.CurrentReady = 99f;

        Assert.True(thief.IsStun());
        int banditsHealth = DuelManager.Instance.opponentTeam.Heroes.Sum(x => x.CurrentHealth);
        bool selected = false;
        Hero ready = null;
        DuelManager.Instance.OnHeroReady += hero => ready = hero;
        Assert.True(Host.RunUntil(() => ready == thief, 120));
        selected = DuelUIManager.Instance.abilities[0].Hero == thief && DuelUIManager.Instance.abilities[0].gameObject.activeInHierarchy;
        Host.RunFor(3);

        Assert.False(thief.IsStun());
        Assert.False(selected);
        Assert.Equal(banditsHealth, DuelManager.Instance.opponentTeam.Heroes.Sum(x => x.CurrentHealth));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void OnItsTurnTheAICastsOnTheOtherTeam()
    {
        StartTownDuel("TrainingDuel", "Thief", "Orderly");
        Hero acting = null;
        DuelManager.Instance.OnHeroReady += hero => acting = acting ?? (hero.CurrentTeam == DuelManager.Instance.opponentTeam ? hero : null);
        int health = DuelManager.Instance.mainTeam.Heroes.Sum(x => x.CurrentHealth);
        Game.Tap("DuelUI/AutoBattle");

        Assert.True(Host.RunUntil(() => acting != null && !DuelManager.Instance.IsBusy(), 120));
        Assert.True(DuelManager.Instance.mainTeam.Heroes.Sum(x => x.CurrentHealth) < health);
        Assert.True(acting.CurrentReady < 100);
    }

    [Fact]
    public void ADamageSumIsAttackLessDefenseTimesTheSpellsDamageACriticalAddsItsBoostAndAHealIsAttackTimesTheHeal()
    {
        StartTownDuel("TrainingDuel", "Thief", "Orderly");
        DuelManager.Instance.EnableVariance = false;
        DuelManager.Instance.EnableCritical = false;
        Hero thief = DuelManager.Instance.mainTeam.Heroes[0];
        Hero bandit = DuelManager.Instance.opponentTeam.Heroes[0];
        CharacterDataManager.SpellData spell = thief.HeroData.Spells[0];
        float faction = thief.HeroData.ClassData.FactionData.AttackModifiers.TryGetValue(bandit.HeroData.ClassData.Faction, out float modifier) ? modifier - 1f : 0f;
        float boost = float.Parse(GeneralDataManager.Instance.FindValue("CriticalBoost"));
        float damage = spell.GetParam(CharacterDataManager.SpellParam.damage) + faction;

        Hero.HealthModifierData hit = DuelManager.Get(thief).GetFinalAttack(CharacterDataManager.Instance.CreateSpell(spell, thief), bandit)[bandit];
        Assert.Equal(-(int)((thief.Attack - bandit.Defense) * damage), hit.Delta);
        DuelManager.Instance.EnableCritical = true;
        Hero.HealthModifierData critical = DuelManager.Get(thief).GetFinalAttack(CharacterDataManager.Instance.CreateSpell(spell, thief), bandit, customCritTo: 1f)[bandit];
        Assert.Equal(Hero.HealthModifierType.Critical, critical.Type);
        Assert.Equal(-(int)(((1f + boost) * thief.Attack - bandit.Defense) * damage), critical.Delta);
        DuelManager.Instance.EnableCritical = false;
        Hero orderly = DuelManager.Instance.mainTeam.Heroes[1];
        CharacterDataManager.SpellData bandage = orderly.HeroData.Spells.Find(x => x.Name == "Bandage");
        Assert.Equal((int)(bandage.GetParam(CharacterDataManager.SpellParam.heal) * orderly.Attack), DuelManager.Get(orderly).GetFinalHeal(CharacterDataManager.Instance.CreateSpell(bandage, orderly), thief).Delta);
    }

    [Fact]
    public void DynamiteHitsAboutAsOftenAsItsChance()
    {
        StartTownDuel("TrainingDuel", ZoneDataManager.Mastery.All, CharacterDataManager.Tier.Adept, "Orderly");
        Hero orderly = DuelManager.Instance.mainTeam.Heroes[0];
        CharacterDataManager.SpellData dynamite = orderly.HeroData.Spells.Find(x => x.Name == "Dynamite");
        float chance = dynamite.GetParam(CharacterDataManager.SpellParam.chance);
        UnityEngine.Random.seed = 3;
        int hits = 0;
        for (int cast = 0; cast < 400; ++cast)
        {
            hits += orderly.GetFinalAttacks(CharacterDataManager.Instance.CreateSpell(dynamite, orderly), DuelManager.Instance.opponentTeam.Heroes.ToList(), 0f, chance).Values.Count(x => x.Type != Hero.HealthModifierType.Miss);
        }

        Assert.InRange(chance, 0.01f, 0.99f);
        Assert.InRange(hits / (400f * DuelManager.Instance.opponentTeam.Heroes.Count), chance - 0.1f, chance + 0.1f);
    }

    [Fact]
    public void DynamiteThrownByAnOpponentFliesToThePlayersTeam()
    {
        StartTownDuel("TrainingDuel", ZoneDataManager.Mastery.All, CharacterDataManager.Tier.Adept, "Orderly");
        Hero orderly = WaitForTurn(DuelManager.Instance.mainTeam);
        Hero bandit = DuelManager.Instance.opponentTeam.Heroes.First(x => x.CurrentHealth > 0);
        Vector3 last = Vector3.zero;
        DuelManager.Instance.AddSpellCast(bandit, orderly, orderly.HeroData.Spells.Find(x => x.Name == "Dynamite"));
        Host.RunUntil(() =>
        {
            SkeletonAnimation dynamite = UnityEngine.Object.FindObjectsOfType<SkeletonAnimation>().FirstOrDefault(x => x.AnimationName == "dynamiteExplode");
            if (dynamite != null) last = dynamite.transform.localPosition;
            return !DuelManager.Instance.IsBusy();
        }, 30);
        Assert.True(Vector3.Distance(last, DuelManager.MainTeamPosition) < Vector3.Distance(last, DuelManager.OpponentTeamPosition));
    }

    [Fact]
    public void StealCastByThePlayerWithAITurnsBetweenHitsAboutAsOftenAsItsChanceAndPaysCopperOrEssence()
    {
        StartTownDuel("TrainingDuel", ZoneDataManager.Mastery.All, CharacterDataManager.Tier.Adept, "Thief");
        CharacterDataManager.SpellData steal = DuelManager.Instance.mainTeam.Heroes[0].HeroData.Spells.Find(x => x.Name == "Steal");
        int casts = 200, hits = 0;
        Func<int> loot = () => PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.CopperID) + PlayerManager.Instance.FindResourceQuantity(ResourceDataManager.Instance.EssenceID);
        int before = loot();
        for (int cast = 0; cast <= casts; ++cast)
        {
            WaitForTurn(DuelManager.Instance.mainTeam);
            hits += DuelManager.Instance.StolenHeroes.Count;
            DuelManager.Instance.StolenHeroes.Clear();
            foreach (Hero hero in DuelManager.Instance.mainTeam.Heroes.Concat(DuelManager.Instance.opponentTeam.Heroes))
            {
                hero.CurrentHealth = hero.MaxHealth;
            }
            if (cast < casts)
            {
                DuelManager.Instance.mainTeam.SetEnergy(10);
                Game.Tap(UnityEngine.Object.FindObjectsOfType<AbilityButton>().First(x => x.abilityInterface.Spell != null && x.abilityInterface.Spell.Name == "Steal"));
                DuelManager.Instance.opponentTeam.Heroes[0].GetComponent<tk2dUIItem>().SimulateClick();
            }
        }

        float chance = steal.GetParam(CharacterDataManager.SpellParam.chance);
        Assert.Equal(0.5f, chance);
        Assert.InRange(hits / (float)casts, chance - 0.1f, chance + 0.1f);
        Assert.InRange(loot() - before, hits * 10, int.MaxValue);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors.Take(3)));
    }

    [Fact]
    public void TiesForTheNextTurnGoToTheMainTeamThenFromTheRightLane()
    {
        StartTownDuel("TrainingDuel", "Thief", "Orderly");
        System.Collections.Generic.List<Hero> heroes = DuelManager.Instance.opponentTeam.Heroes.Concat(DuelManager.Instance.mainTeam.Heroes).ToList();
        heroes.ForEach(x => x.CurrentReady = 100);
        DuelManager.Instance.SortHeroByReady(heroes);
        Hero.Lane[] order = { Hero.Lane.Right, Hero.Lane.Middle, Hero.Lane.Left, Hero.Lane.Extra };

        Assert.All(heroes.Take(2), x => Assert.Same(DuelManager.Instance.mainTeam, x.CurrentTeam));
        for (int i = 1; i < heroes.Count; ++i)
        {
            Assert.True(heroes[i].CurrentTeam != heroes[i - 1].CurrentTeam || Array.IndexOf(order, heroes[i - 1].CurrentLane) < Array.IndexOf(order, heroes[i].CurrentLane));
        }
    }

    /// <summary>The seed the duel's recorder keeps with its session (the one it records, or the one it read back).</summary>
    private static int RecordedSeed()
    {
        const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        object recorder = typeof(DuelManager).GetField("Recorder", Private).GetValue(DuelManager.Instance);
        object session = typeof(DuelRecorder).GetField("session", Private).GetValue(recorder);
        return (int)session.GetType().GetField("RandomSeed").GetValue(session);
    }

    [Fact]
    public void AnEditorsRecordedDuelIsSavedToAFileAndReadBackForPlaybackWithItsSeed()
    {
        CampaignTests.EnterRegion(7);
        DuelManager.Instance.recorderState = DuelRecorder.State.Record;
        CampaignTests.TapArrow("Encounter1");
        int recorded = RecordedSeed();
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 600));
        Game.Tap("DuelOverLayer/Return");
        Host.RunFor(2);

        Assert.True(System.IO.File.Exists(Application.persistentDataPath + "/" + DuelManager.Instance.recorderFile));
        DuelManager.Instance.recorderState = DuelRecorder.State.Playback;
        DuelManager.Instance.RandomizeSeed = false;
        GameManager.Instance.StartCampaignDuel(DuelDataManager.Instance.FindDuel("BanditAmbush", ZoneDataManager.Mastery.Bronze));
        Assert.Equal(recorded, RecordedSeed());
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
