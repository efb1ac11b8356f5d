using System;
using NORBERIO;
using NORBERIO.Network;
using UnityEngine;
using Xunit;

public class AccountTests
{
    [Fact]
    public void OptionsTurnMusicAndSoundOffAndTheNameChangesOnceOnTheServer()
    {
        Game.NewPlayer();
        Game.Boot();
        OptionsPopup.Instance.OpenPopup();
        OptionsPopup.Instance.SendMessage("HandleMusicClick");
        OptionsPopup.Instance.SendMessage("HandleSoundClick");

        Assert.False(PlayerManager.Instance.ProfileData.Music);
        Assert.False(PlayerManager.Instance.ProfileData.Sound);
        OptionsPopup.Instance.SendMessage("HandleNameClick");
        Assert.True(ChangeNamePopup.Instance.Popup.Opened);
        ChangeNamePopup.Instance.NameInput.Text = "Sheriff";
        ChangeNamePopup.Instance.SendMessage("HandleDoneClick");
        ChangeNamePopup.Instance.NameInput.Text = "Outlaw";
        ChangeNamePopup.Instance.SendMessage("HandleDoneClick");

        Game.Boot();
        Assert.Equal("Sheriff", LGServerCommunication.Instance.Username);
        Assert.False(PlayerManager.Instance.ProfileData.AllowNameChange);
        Assert.False(PlayerManager.Instance.ProfileData.Music);
        OptionsPopup.Instance.SendMessage("HandleQuitClick");
        Assert.True(Host.QuitRequested);
    }

    private static void BootWithRatePopup()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.SetFlag("RatePopupShow", true);
        PlayerManager.Instance.Save();
        Game.Boot();
        Host.RunFor(2);
    }

    private static void Rate(string star)
    {
        GameObject.Find("Popups/RatePopup/Background/Content/Anchor/Rate/Star" + star).SendMessage("HandleClick");
    }

    [Fact]
    public void AHighRatingIsSavedAndLeadsToTheStorePageALowOneToTheComplaint()
    {
        BootWithRatePopup();
        int opened = Prime31.EtceteraAndroid.ReviewPagesOpened;

        Assert.True(RatePopup.Instance.Popup.Opened);
        Rate("Five");
        RatePopup.Instance.SendMessage("HandleShareClick");
        Assert.True(PlayerManager.Instance.FindFlag("RatePopupComplete"));
        Assert.Equal(opened + 1, Prime31.EtceteraAndroid.ReviewPagesOpened);

        BootWithRatePopup();
        Rate("Two");
        Assert.True(GameObject.Find("Popups/RatePopup/Background/Content/Anchor/Complain").activeSelf);
        RatePopup.Instance.SendMessage("HandleComplainClick");
        Assert.True(ComplaintPopup.Instance.Popup.Opened);
        Assert.Equal(opened + 1, Prime31.EtceteraAndroid.ReviewPagesOpened);
    }

    [Fact]
    public void TheSeasonsEndIsScheduledAtTheStartAndNotificationsOptedInAtTheFirstUpgradeAreScheduledForItsEnd()
    {
        Game.NewPlayer();
        Game.Boot();
        LGNotificationManager notifications = LGSingleton<LGNotificationManager>.Instance;
        PvPDataManager.SeasonData season = PvPDataManager.Instance.CurrentSeason;
        Assert.Contains(notifications.Scheduled, x => x.Text == "A new Wanted season has begun!" && Math.Abs(season.StartTime + season.Length - GameManager.Instance.CurrentTime - x.Seconds) < 60);
        notifications.Scheduled.Clear();
        BuildingMover.Instance.TapBuilding(BuildingManager.Instance.FindBuilding("Bank"));
        Host.RunFrame();
        BuildingHUD.Instance.HandleUpgradeClick();
        UpgradePopupSingleton<RepairPopup>.Instance.GetComponent<UpgradePopup>().ResourceButton.gameObject.SendMessage("ResourcesSpendButtonClick");

        Assert.True(NotificationPopup.Instance.Popup.Opened);
        NotificationPopup.Instance.SendMessage("HandleYesClick");
        Assert.True(notifications.Registered);
        Assert.True(PlayerManager.Instance.FindFlag("AllowNotifications"));
        Assert.Contains(notifications.Scheduled, x => x.Seconds == 60);
    }

    [Fact]
    public void NewsShowOnceADayAtTheStartAndTheirButtonDoesWhatItSays()
    {
        Game.NewPlayer();
        Game.Boot();
        PlayerManager.Instance.ProfileData.TutorialCompletedEx = true;
        PlayerManager.Instance.Save();
        Game.Boot();
        Host.RunFor(2);

        Assert.True(NewsPopup.Instance.Popup.Opened);
        Assert.Equal(1, NewsPopup.Instance.CurrentNews.ID);
        NewsPopup.Instance.HandleNextClick();
        Assert.Equal(NewsDataManager.ButtonLogic.MarketMenu, NewsPopup.Instance.CurrentNews.ButtonLogic);
        NewsPopup.Instance.HandleButtonClick();
        Assert.True(TownUIManager.Instance.MarketMenu.IsOpen);

        Game.Boot();
        Host.RunFor(2);
        Assert.False(NewsPopup.Instance.Popup.Opened);
    }

    [Fact]
    public void AKongregateUserLinkedElsewhereCanTakeThatAccountOver()
    {
        Game.NewPlayer();
        KongregateAPI.GetAPI().Services.SignIn(42, "Sheriff");
        Game.Boot();
        Host.RunFor(2);
        long linkedAccount = LGServerCommunication.Instance.AccountID;
        Assert.True(PlayerManager.Instance.FindFlag("KongregateAccountLink"));

        SystemInfo.deviceUniqueIdentifier = "second-device";
        Game.Boot();
        Host.RunFor(2);
        Assert.NotEqual(linkedAccount, LGServerCommunication.Instance.AccountID);
        Assert.True(LinkConflictPopup.Instance.Popup.Opened);
        LinkConflictPopup.Instance.SendMessage("HandleTheirsClick");
        LinkConfirmPopup.Instance.SendMessage("HandleYesClick");
        Assert.True(LinkCompletePopup.Instance.Popup.Opened);
        LinkCompletePopup.Instance.SendMessage("HandleDoneClick");

        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene" && LGServerCommunication.Instance.AccountID == linkedAccount, 60));
    }
}
