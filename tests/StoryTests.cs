using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class StoryTests
{
    [Fact]
    public void AStorysActionsRunInItsFsmStateByStateAndTheSeededHireIsTheStorysHero()
    {
        Game.NewPlayer();
        Game.Boot();
        Fsm fsm = new Fsm();
        fsm.AddState("Reward", new AddReward { RewardName = "Copper500", PlayEffect = false, Type = "Story", ContextOfOffer = "Story", SourceOfTransaction = "Story" });
        fsm.AddState("Quest", new ActivateQuest { QuestID = 3 }, new AddQuestProgress { questID = 3, questProgress = 1 });
        fsm.AddState("Seed", new SeedHeroPurchase { SeedClass = "Deputy", SeedTier = CharacterDataManager.Tier.Novice });
        FsmBool rated = fsm.AddVariable("Rated", new FsmBool { Value = true });
        fsm.AddState("Flag", new CheckFlagValue { Flag = "RatePopupComplete", BoolVariable = rated });
        fsm.AddTransition("Reward", Fsm.FinishedEvent, "Quest");
        fsm.AddTransition("Quest", Fsm.FinishedEvent, "Seed");
        fsm.AddTransition("Seed", Fsm.FinishedEvent, "Flag");
        int copper = PlayerManager.Instance.FindResourceQuantity(1);
        fsm.Start();
        Host.RunFrame();

        Assert.Equal("Flag", fsm.ActiveStateName);
        Assert.Equal(copper + 500, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.True(PlayerManager.Instance.IsQuestActive(3));
        Assert.Equal(1, PlayerManager.Instance.FindQuestProfile(3).Progress);
        Assert.False(rated.Value);
        PlayerManager.Instance.SetResource(4, 100, Game.Record(), "Test");
        Game.Tap("HUD/Right/Market");
        Game.Tap("Menus/Market/Tabs/Heroes");
        Game.Tap(TownUIManager.Instance.MarketMenu.HeroesPage.HeroItems.Find(x => x.Product.Name == "GoldHire").Button);
        Assert.Equal("Deputy", Assert.Single(PlayerManager.Instance.ProfileData.Roster).HeroClass);
    }

    [Fact]
    public void ARegionsStoryWalksTheLeaderWaitsForItsDialogueToBeTappedThroughThenForTheHighlightedArrow()
    {
        CampaignTests.EnterRegion(2);
        GameObject leader = ZoneManager.Instance.Leader.gameObject;
        Fsm story = new GameObject("Story1").AddComponent<PlayMakerFSM>().Fsm;
        story.AddState("Walk", new MoveActor { Actor = leader, PositionX = 4, PositionY = 1, SpeedModifier = 1f, WalkAnimation = "walk", WaitForFinish = true, ResetAnimation = true });
        story.AddState("Talk", new OpenDialogue { dialogueName = "Welcome", DialogueObjects = new OpenDialogue.DialogueObject[0], AnimationActions = new OpenDialogue.AnimationAction[0], AnimationIdleChanges = new OpenDialogue.AnimationIdleChange[0] });
        GameObject arrow = GameObject.Find("Encounter1").GetComponent<ZoneEncounter>().Arrow.gameObject;
        story.AddState("Point", new CreateScreenHighlight { GameObject = arrow, Position = Vector2.zero, BlockInput = true, ArrowOffset = Vector2.zero, ArrowFlipX = false, ArrowFlipY = false, ArrowScale = Vector2.one, SpotlightOffset = Vector2.zero, SpotlightSize = Vector2.zero, MatchLayer = false, ListenForClick = true });
        story.AddState("Show", new ShowArrow { arrow = arrow });
        story.AddState("Done");
        story.AddTransition("Walk", Fsm.FinishedEvent, "Talk");
        story.AddTransition("Talk", Fsm.FinishedEvent, "Show");
        story.AddTransition("Show", Fsm.FinishedEvent, "Point");
        story.AddTransition("Point", Fsm.FinishedEvent, "Done");
        Host.RunFrame();

        Assert.Equal("Walk", story.ActiveStateName);
        Assert.True(Host.RunUntil(() => story.ActiveStateName == "Talk", 30));
        Assert.Equal(4, leader.GetComponent<MapObject>().GridX);
        Host.RunFor(2);
        Game.Tap("DialogueBox");
        Host.RunFor(2);
        Assert.Equal("Talk", story.ActiveStateName);
        Game.Tap("DialogueBox");
        Assert.True(Host.RunUntil(() => story.ActiveStateName == "Point", 10));
        Host.RunFrame();
        Assert.Equal("Point", story.ActiveStateName);
        arrow.GetComponent<tk2dUIItem>().SimulateClick();
        Host.RunFrame();
        Assert.True(story.ActiveStateName == "Done", string.Join("\n", Host.Errors));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ATutorialStoryTurnsAnEncounterIntoAMoundSeededWithAChestThatItsDigGives()
    {
        CampaignTests.EnterRegion(2);
        GameObject encounter = GameObject.Find("Encounter3");
        Fsm story = new GameObject("Story1").AddComponent<PlayMakerFSM>().Fsm;
        FsmBool isMound = story.AddVariable("IsMound", new FsmBool());
        story.AddState("Seed", new ToggleZoneHUD { Toggle = true }, new SetEncounterType { Encounter = encounter, Type = ZoneEncounter.EncounterType.Mound },
            new IsEncounterType { Encounter = encounter, Type = ZoneEncounter.EncounterType.Mound, BoolVariable = isMound },
            new SeedTreasureStatus { Encounter = encounter, TreasureType = ZoneDataManager.Treasure.Rare, RewardType = "" },
            new ToggleEncounterArrow { Encounter = encounter, Toggle = true });
        Host.RunFrame();
        CampaignTests.Dig("Encounter3");

        Assert.True(isMound.Value);
        Assert.Equal(1, ZoneManager.Instance.TreasureCount(ZoneDataManager.Treasure.Rare));
        Assert.Equal("Story3", PlayerManager.Instance.ProfileData.RegionProgress.RegionCurrentStory);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ADuelTutorialSetsTheTurnHoldsTheWinAndThenShowsIt()
    {
        DuelTests.StartTownDuel("TrainingDuel", "Thief");
        Fsm story = new GameObject("Story0").AddComponent<PlayMakerFSM>().Fsm;
        story.AddState("Set", new TogglePause { Pause = true }, new SetEnergy { TeamPosition = TeamPosition.Main, Energy = 10 },
            new SetReady { TeamPosition = TeamPosition.Main, Index = 0, Ready = 99f }, new TogglePause { Pause = false });
        story.AddState("Turn", new WaitForNextReady { TeamPosition = TeamPosition.Main });
        story.AddState("Hold", new HoldAndWaitForDuelWin());
        story.AddState("Show", new ShowDuelOverLayer { PlayerWin = true });
        story.AddTransition("Set", Fsm.FinishedEvent, "Turn");
        story.AddTransition("Turn", Fsm.FinishedEvent, "Hold");
        story.AddTransition("Hold", Fsm.FinishedEvent, "Show");
        Host.RunFrame();

        Assert.Equal(10, DuelManager.Instance.mainTeam.Energy);
        Assert.True(Host.RunUntil(() => story.ActiveStateName == "Hold", 10));
        Game.Tap("DuelUI/AutoBattle");
        Assert.True(Host.RunUntil(() => DuelManager.Instance.duelResult == DuelManager.DuelResult.MainWin, 600));
        Assert.True(Host.RunUntil(() => DuelOverLayer.Instance.IsShown, 30));
        Assert.Equal("Show", story.ActiveStateName);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
