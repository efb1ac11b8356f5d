using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests
{
    private static QuestBox Box(int questID)
    {
        return TownUIManager.Instance.QuestsMenu.QuestBoxes.Find(x => x.gameObject.activeSelf && x.Quest.ID == questID);
    }

    [Fact]
    public void QuestsOpenByTownLevelAndPrerequisitesFillWithProgressAndAClaimPaysTheReward()
    {
        Game.NewPlayer();
        Game.Boot();
        Game.Tap("HUD/Left/Quests");

        Assert.NotNull(Box(1));
        Assert.Null(Box(3));
        Assert.Null(Box(4));
        Assert.False(Box(1).ClaimButton.Enabled);
        Game.Tap("Menus/QuestLog/Close");
        Game.Tap("Buildings/Bank");
        Game.Tap("BuildingHUD/Upgrade");
        Game.Tap("Popups/RepairPopup/Spend");
        BuildingManager.Instance.FindBuilding("Bank").FinishWork();
        int copper = PlayerManager.Instance.FindResourceQuantity(1);
        Game.Tap("HUD/Left/Quests");

        Assert.True(Box(1).ClaimButton.Enabled);
        Box(1).ClaimButton.GetComponent<tk2dUIItem>().SimulateClick();
        Assert.True(PlayerManager.Instance.IsQuestClaimed(1));
        Assert.True(PlayerManager.Instance.FindResourceQuantity(1) > copper);
        Assert.NotNull(Box(3));
        Assert.Null(Box(1));
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }

    [Fact]
    public void ARewardPastTheStorageGoesToTheInboxAndIsCollectedFromIt()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.TransactionRecord record = Game.Record();
        int capacity = ResourceDataManager.Instance.FindResource(1).Capacity;
        PlayerManager.Instance.AddResource(1, capacity, record, "Test", OverflowType.Inbox);

        Assert.Equal(capacity, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Single(PlayerManager.Instance.ProfileData.Inboxes);
        PlayerManager.Instance.SetResource(1, 0, record, "Test");
        Game.Tap("HUD/Left/Inbox");
        Inbox.Instance.inboxItems.Find(x => x.gameObject.activeSelf).ClaimButton.GetComponent<tk2dUIItem>().SimulateClick();

        Assert.Equal(500, PlayerManager.Instance.FindResourceQuantity(1));
        Assert.Empty(PlayerManager.Instance.ProfileData.Inboxes);
        Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
    }
}
