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
        TownUIManager.Instance.OpenHireMenu();
        Host.RunFrame();
        TownUIManager.Instance.MarketMenu.HeroesPage.HeroItems.Find(x => x.Product.Name == "GoldHire").Button.SendMessage("ResourcesSpendButtonClick");
        Assert.Equal("Deputy", Assert.Single(PlayerManager.Instance.ProfileData.Roster).HeroClass);
    }
}
