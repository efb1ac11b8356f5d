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
        Game.Tap("HUD/Right/Options");
        Game.Tap("Static/OptionsPopup/Music");
        Game.Tap("Static/OptionsPopup/Sound");

        Assert.False(PlayerManager.Instance.ProfileData.Music);
        Assert.False(PlayerManager.Instance.ProfileData.Sound);
        Game.Tap("Static/OptionsPopup/Name");
        Assert.True(ChangeNamePopup.Instance.Popup.Opened);
        ChangeNamePopup.Instance.NameInput.Text = "Sheriff";
        Game.Tap("Static/ChangeNamePopup/Done");
        Game.Tap("HUD/Right/Options");
        Game.Tap("Static/OptionsPopup/Name");
        ChangeNamePopup.Instance.NameInput.Text = "Outlaw";
        Game.Tap("Static/ChangeNamePopup/Done");

        Game.Boot();
        Assert.Equal("Sheriff", LGServerCommunication.Instance.Username);
        Assert.False(PlayerManager.Instance.ProfileData.AllowNameChange);
        Assert.False(PlayerManager.Instance.ProfileData.Music);
        Game.Tap("HUD/Right/Options");
        Game.Tap("Static/OptionsPopup/Quit");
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
        Game.Tap("Popups/RatePopup/Background/Content/Anchor/Rate/Star" + star);
    }

    [Fact]
    public void AHighRatingIsSavedAndLeadsToTheStorePageALowOneToTheComplaint()
    {
        BootWithRatePopup();
        int opened = Prime31.EtceteraAndroid.ReviewPagesOpened;

        Assert.True(RatePopup.Instance.Popup.Opened);
        Rate("Five");
        Game.Tap("Popups/RatePopup/Background/Content/Anchor/Share");
        Assert.True(PlayerManager.Instance.FindFlag("RatePopupComplete"));
        Assert.Equal(opened + 1, Prime31.EtceteraAndroid.ReviewPagesOpened);

        BootWithRatePopup();
        Rate("Two");
        Assert.True(GameObject.Find("Popups/RatePopup/Background/Content/Anchor/Complain").activeSelf);
        Game.Tap("Popups/RatePopup/Background/Content/Anchor/Complain");
        Assert.True(ComplaintPopup.Instance.Popup.Opened);
        Assert.Equal(opened + 1, Prime31.EtceteraAndroid.ReviewPagesOpened);
        Game.Tap("Popups/ComplaintPopup/Contact");
        Assert.False(ComplaintPopup.Instance.Popup.Opened);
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
        Game.Tap("Buildings/Bank");
        Game.Tap("BuildingHUD/Upgrade");
        Game.Tap("Popups/RepairPopup/Spend");

        Assert.True(NotificationPopup.Instance.Popup.Opened);
        Game.Tap("Popups/NotificationPopup/Yes");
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
        Game.Tap("Popups/NewsPopup/Next");
        Assert.Equal(NewsDataManager.ButtonLogic.MarketMenu, NewsPopup.Instance.CurrentNews.ButtonLogic);
        Game.Tap("Popups/NewsPopup/Button");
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
        Game.Tap("Static/LinkConflictPopup/Theirs");
        Game.Tap("Static/LinkConfirmPopup/Yes");
        Assert.True(LinkCompletePopup.Instance.Popup.Opened);
        Game.Tap("Static/LinkCompletePopup/Done");

        Assert.True(Host.RunUntil(() => Host.LoadedLevelName == "TownScene" && LGServerCommunication.Instance.AccountID == linkedAccount, 60));
    }
}
