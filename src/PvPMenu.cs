/*
 * Drives the PvP menu. Opening it fills in the badge count, the win streak, the next prize and the
 * reward panel, starts a season countdown that refreshes every frame, and registers a back-button
 * callback that CloseMenu removes. Finding a rival spends one token through FindRivalButton and
 * then chains two asynchronous PvPManager calls, PushTeam followed by RequestOpponents. Each
 * completion event is subscribed just before its call and unsubscribed inside its handler, and any
 * failure along that chain gives the token back. After a duel, the win or loss handler updates
 * badges, streak and stored progress, starts the result effect and waits for its completion event
 * to continue the tutorial.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PvPMenu : BanditsBehaviour
{
    // Public Variables
    public Popup MainPopup;
    public RewardPanel RewardPanel;
    public WoodPopup SearchingPopup;
    public BonusesPopup BonusesPopup;
    public WoodPopup ErrorTeamPopup;
    public WoodPopup ErrorRivalPopup;
    public LeaderboardPopup Leaderboard;
    public PvPEffect PvPEffect;

    [SerializeField]
    tk2dSlicedSprite mainPopupBackground;

    // UI Variables
    public TextMeshPro NextSeason;
    public IconAlignment BadgeCount;
    public NextPrize NextPrize;
    public WinningStreak WinningStreak;
    public ResourcesSpendButton FindRivalButton;
    public ContextualTutorial Tutorial1;
    public ContextualTutorial Tutorial2;

    // Private Variables
    bool isOpen;

    /*****************
    Internal Functions
    *****************/
    void Awake()
    {
        // Resets x and y to zero while keeping the authored z.
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
    }

    void Start()
    {
        // Removal in OnDestroy uses a fresh delegate, which still matches this one because
        // delegates compare equal by target and method.
        FindRivalButton.OnClickSuccess += new ResourcesSpendButton.ResourcesSpendButtonSuccessDelegate(HandleFindRivalSuccess);
        // Prices the button at one TokenID resource; HandleFindRivalSuccess later receives the
        // transaction record for that spend.
        FindRivalButton.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID), 1);

        // Any token change reaches TokenChange, including the refunds made below, so the button
        // can redisplay its state.
        BanditsSingleton<PlayerManager>.Instance.ResourceChange += new PlayerManager.ResourceChangeDelegate(TokenChange);
    }

    void OnDestroy()
    {
        FindRivalButton.OnClickSuccess -= new ResourcesSpendButton.ResourcesSpendButtonSuccessDelegate(HandleFindRivalSuccess);
        // Checks Initialized before touching either singleton, so teardown still works if
        // PlayerManager or GameManager is already gone.
        if (BanditsSingleton<PlayerManager>.Initialized)
        {
            BanditsSingleton<PlayerManager>.Instance.ResourceChange -= new PlayerManager.ResourceChangeDelegate(TokenChange);
        }

        // Clean up the back button callback.
        if (BanditsSingleton<GameManager>.Initialized)
        {
            BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
        }
    }

    void TokenChange(int id, int newAmount)
    {
        // ResourceChange fires for every resource id, and only a token change needs the button
        // refreshed.
        if (id == BanditsSingleton<ResourceDataManager>.Instance.TokenID)
        {
            FindRivalButton.RefreshData();
        }
    }

    /// <summary>
    /// Runs after the token has been spent: it logs the spend, then requires exactly three valid
    /// attacker profiles. With three, it opens the searching popup and pushes the team. With any
    /// other count, for example two valid profiles and one empty one, it adds the token back,
    /// refreshes the button and shows the team error, so a rejected attempt costs nothing.
    /// </summary>
    void HandleFindRivalSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        transactionRecord.SetData("Use Token", "PvP Menu", PlayerManager.TransactionRecord.AcquireType.Earned);
        transactionRecord.Send();

        // Verify Team validity.
        int attackingHeroCount = 0;
        foreach (HeroProfile heroProfile in BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers)
        {
            if (heroProfile.ValidHeroProfile())
                attackingHeroCount++;
        }

        // No error.
        if (attackingHeroCount == 3)
        {
            SearchingPopup.OpenPopup();

            // The handler is attached before PushTeam so that a result reported during the call is
            // still caught; HandleTeamPushed detaches it, leaving one subscription per attempt.
            BanditsSingleton<PvPManager>.Instance.OnTeamPushed += new PvPManager.PvPManagerDelegate(HandleTeamPushed);
            BanditsSingleton<PvPManager>.Instance.PushTeam();
        }
        else
        {
            PlayerManager.TransactionRecord transactionRecord1 = new PlayerManager.TransactionRecord("Receive Token", "Team Validation Error", PlayerManager.TransactionRecord.AcquireType.Earned);
            BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID, 1, transactionRecord1, "PvP Menu");
            FindRivalButton.RefreshData();
            ErrorTeamPopup.OpenPopup();
        }
    }

    /// <summary>
    /// Second step of the search. On success it requests opponents with the same
    /// subscribe-then-call pattern; on failure it refunds the token, closes the searching popup and
    /// shows the rival error.
    /// </summary>
    void HandleTeamPushed(bool didSucceed)
    {
        BanditsSingleton<PvPManager>.Instance.OnTeamPushed -= new PvPManager.PvPManagerDelegate(HandleTeamPushed);
        if (didSucceed)
        {
            BanditsSingleton<PvPManager>.Instance.OnOpponentsReceived += new PvPManager.PvPManagerDelegate(HandleOpponentsReceived);
            BanditsSingleton<PvPManager>.Instance.RequestOpponents();
        }
        else
        {
            PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord("Return Token", "Team Push Error", PlayerManager.TransactionRecord.AcquireType.Earned);
            BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID, 1, transactionRecord, "PvP Menu");
            FindRivalButton.RefreshData();
            SearchingPopup.ClosePopup();
            ErrorRivalPopup.OpenPopup();
        }
    }

    /// <summary>
    /// Last step of the search, and the searching popup closes in either case. On success the
    /// bonuses popup is filled with the selected opponent's name and team heroes; on failure the
    /// token is refunded and the rival error is shown.
    /// </summary>
    void HandleOpponentsReceived(bool didSucceed)
    {
        BanditsSingleton<PvPManager>.Instance.OnOpponentsReceived -= new PvPManager.PvPManagerDelegate(HandleOpponentsReceived);
        SearchingPopup.ClosePopup();
        if (didSucceed)
        {
            BonusesPopup.SetData(BanditsSingleton<PvPManager>.Instance.SelectedOpponent.Name, BanditsSingleton<PvPManager>.Instance.SelectedOpponent.Team.HeroData);
            BonusesPopup.OpenPopup();
        }
        else
        {
            PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord("Return Token", "Find Opponent Error", PlayerManager.TransactionRecord.AcquireType.Earned);
            BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.TokenID, 1, transactionRecord, "PvP Menu");
            ErrorRivalPopup.OpenPopup();
        }
    }

    void Update()
    {
        // The countdown is recomputed only while isOpen is set; OpenMenu sets it and CloseMenu
        // clears it.
        if (isOpen)
            RefreshSeasonTime();
    }

    void RefreshSeasonTime()
    {
        PvPDataManager.SeasonData seasonData = BanditsSingleton<PvPDataManager>.Instance.CurrentSeason;
        // Remaining time is season end minus now. For example, with StartTime 1000, Length 600 and
        // CurrentTime 1300, the value 300 is formatted by ConvertToBanditsTime and appended to the
        // localized prefix.
        NextSeason.text = I2.Loc.ScriptLocalization.Other.NewSeason + (seasonData.StartTime + seasonData.Length - BanditsSingleton<GameManager>.Instance.CurrentTime).ConvertToBanditsTime();
    }

    void RefreshNextPrize()
    {
        // Uses the player's current badge count; when NextReward returns null the prize widget is
        // hidden instead of filled.
        PvPDataManager.PvPRewardData nextReward = NextReward(BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.BadgeID));
        if (nextReward == null)
        {
            NextPrize.gameObject.SetActive(false);
        }
        else
        {
            NextPrize.gameObject.SetActive(true);
            NextPrize.SetData(nextReward);
        }
    }

    /// <summary>
    /// Scans the current season's rewards from the last index down and returns the first whose
    /// Requirement exceeds fromBadgeCount. It returns null on reaching a TopPlayers reward or the
    /// start of the list. For rewards stored as [300, 100] and 150 badges, 100 is passed over and
    /// 300 is returned; with 300 badges or more the result is null.
    /// </summary>
    public PvPDataManager.PvPRewardData NextReward(int fromBadgeCount)
    {
        PvPDataManager.SeasonData seasonData = BanditsSingleton<PvPDataManager>.Instance.CurrentSeason;
        PvPDataManager.PvPRewardData rewardData = null;
        for (int i = seasonData.Rewards.Count - 1; i >= 0; --i)
        {
            // A TopPlayers entry ends the scan, so rewards at lower indexes than it are never
            // returned.
            if (seasonData.Rewards[i].TopPlayers)
            {
                break;
            }

            // If the reward hasn't been claimed.
            if (seasonData.Rewards[i].Requirement > fromBadgeCount)
            {
                rewardData = seasonData.Rewards[i];
                break;
            }
        }

        return rewardData;
    }

    /*****************
    Interface Functions
    *****************/
    public void OpenMenu()
    {
        int currentSeasonId = BanditsSingleton<PlayerManager>.Instance.CurrentSeason;

        OpenPopup();

        // Starts the PvP2 tutorial only when the first PvP tutorial's state machine is either
        // waiting to start or already done.
        if (Tutorial1.Tutorials[0].fsm.ActiveStateName == "WaitingForStart" ||
            Tutorial1.Tutorials[0].fsm.ActiveStateName == "Done")
        {
            TriggerPvP2Tutorial();
        }

        // Set a back button delegate.
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, delegate ()
        {
            if (BanditsSingleton<TownUIManager>.Initialized)
            {
                BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu();
            }
            else
            {
                CloseMenu();
            }
        });

        // Enables the per-frame countdown in Update.
        isOpen = true;

        if (BanditsSingleton<GameManager>.Instance.IsCurrentEventPvP)
        {
            mainPopupBackground.SetSprite("popupLTE");
        }
        else
        {
            mainPopupBackground.SetSprite("boxDescriptionSliced");
        }
    }

    void OpenPopup()
    {
        // Badge and streak values are read live from PlayerManager on every open.
        BadgeCount.SetData(BanditsSingleton<ResourceDataManager>.Instance.FindResource(BanditsSingleton<ResourceDataManager>.Instance.BadgeID), BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.BadgeID), BanditsUtils.IconType.Large, true);
        WinningStreak.SetData(BanditsSingleton<PlayerManager>.Instance.CurrentStreak);
        RefreshNextPrize();
        // Filled once here so the countdown is already correct before Update starts refreshing it.
        RefreshSeasonTime();
        MainPopup.OpenPopup();
        RewardPanel.ShowPanel();

        // Shows tokens and gold; CloseMenu and OpenLeaderboard hide this panel again.
        BanditsSingleton<CurrencyPanel>.Instance.ShowPanel(BanditsSingleton<ResourceDataManager>.Instance.TokenID, BanditsSingleton<ResourceDataManager>.Instance.GoldID);
    }

    public void CloseMenu()
    {
        isOpen = false;
        MainPopup.ClosePopup();
        RewardPanel.HidePanel();

        BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
    }

    public void OpenLeaderboard()
    {
        // The menu itself stays open and isOpen is unchanged, so the countdown keeps running
        // behind the leaderboard.
        BanditsSingleton<CurrencyPanel>.Instance.HidePanel();
        Leaderboard.OpenPopup();
    }

    /// <summary>
    /// Badges per win come from a config value keyed by the new streak, capped at the number of
    /// streak icons. A previous streak of 1 reads "PvPWinStreak2", and with three icons any
    /// previous streak of 2 or more reads "PvPWinStreak3". int.Parse throws if the stored text is
    /// not a whole number.
    /// </summary>
    public void HandlePostDuelWin()
    {
        #region Calculate properties.

        // Get the badges earned.
        int badgesPerWin = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("PvPWinStreak" + Mathf.Min(BanditsSingleton<GameManager>.Instance.PreviousStreak + 1, WinningStreak.StreakIcons.Count)));
        int badgesRemaining = badgesPerWin;

        // Calculate our new badge count and find the rewards received in the duel.
        int currentBadgeCount = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.BadgeID);
        int previousBadgeCount = currentBadgeCount;
        List<PvPDataManager.PvPRewardData> rewardDataList = new List<PvPDataManager.PvPRewardData>();

        // Walks the badge gain across reward thresholds and collects every reward crossed. Each
        // pass jumps to the next Requirement while badges remain, and NextReward only returns
        // Requirements above the current count, so the count rises on every pass. From 90 badges
        // with 20 earned, the reward at 100 is collected (10 left); a reward at 150 is then out of
        // reach, so the count ends at 110. Every path ends at the previous count plus
        // badgesPerWin.
        while (true)
        {
            PvPDataManager.PvPRewardData rewardData = NextReward(currentBadgeCount);
            if (rewardData == null)
            {
                currentBadgeCount += badgesRemaining; // No more rewards so use all remaining badges regardless of rewards.
                break;
            }
            else
            {
                if (rewardData.Requirement <= currentBadgeCount + badgesRemaining)
                {
                    rewardDataList.Add(rewardData);
                    int oldBadgeCount = rewardData.Requirement - currentBadgeCount;
                    currentBadgeCount += oldBadgeCount;
                    badgesRemaining -= oldBadgeCount;
                    // Still have badges left to spend.
                }
                else
                {
                    currentBadgeCount += badgesRemaining;
                    break;
                }
            }
        }
        #endregion

        // The stored streak has no cap here; WinningStreak.SetData clamps it for display.
        BanditsSingleton<PlayerManager>.Instance.CurrentStreak = BanditsSingleton<GameManager>.Instance.PreviousStreak + 1;

        PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord("Receive Badge", "PvP Menu", PlayerManager.TransactionRecord.AcquireType.Earned);
        // Sets the absolute total computed above rather than adding to it.
        BanditsSingleton<PlayerManager>.Instance.SetResource(BanditsSingleton<ResourceDataManager>.Instance.BadgeID, currentBadgeCount, transactionRecord, "PvP Menu");

        BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("CollectBadge", badgesPerWin);

        // Save player data.
        BanditsSingleton<SocialDataManager>.Instance.AddProgress("ACH_WinPvP", 1);
        // This difference always equals badgesPerWin, as traced in the loop.
        BanditsSingleton<SocialDataManager>.Instance.AddScore("LEA_EarnBadge", currentBadgeCount - previousBadgeCount);
        BanditsSingleton<PlayerManager>.Instance.Save();

        BanditsSingleton<PvPManager>.Instance.PostPvPResult(true, badgesPerWin);
        // The effect gets the streak from before this win plus the list of rewards crossed.
        BanditsSingleton<PvPEffect>.Instance.StartWinEffect(BanditsSingleton<GameManager>.Instance.PreviousStreak, rewardDataList);

        HandlePostDuel();
    }

    public void HandlePostDuelLoss()
    {
        // A loss posts zero badges and leaves the badge total and stored streak unchanged here.
        BanditsSingleton<PvPManager>.Instance.PostPvPResult(false, 0);
        BanditsSingleton<PvPEffect>.Instance.StartLoseEffect(BanditsSingleton<GameManager>.Instance.PreviousStreak);

        HandlePostDuel();
    }

    /// <summary>
    /// Shared finish for both outcomes: it finalizes the duel state, clears the selected opponent,
    /// and then waits for the result effect to report completion.
    /// </summary>
    void HandlePostDuel()
    {
        // Finalize Post Battle Events
        BanditsSingleton<GameManager>.Instance.PvPPostDuel();
        BanditsSingleton<PvPManager>.Instance.UnselectOpponent();

        BanditsSingleton<PvPEffect>.Instance.OnEffectComplete += new PvPEffect.PvPEffectDelegate(HandleEffectComplete);
    }

    void HandleEffectComplete()
    {
        // Detaches itself, so this runs once per duel.
        BanditsSingleton<PvPEffect>.Instance.OnEffectComplete -= new PvPEffect.PvPEffectDelegate(HandleEffectComplete);

        // The flag is cleared before PvP3 is activated, so that tutorial step is triggered only
        // once.
        if (BanditsSingleton<GameManager>.Instance.PvPTutorialActive)
        {
            BanditsSingleton<GameManager>.Instance.PvPTutorialActive = false;
            Tutorial2.Activate("PvP3");
        }
    }

    public void TriggerPvP2Tutorial()
    {
        Tutorial2.Activate("PvP2");
    }
}
