/*
 * Runs the town scene's startup sequence once the scene has loaded: an optional rate popup, the
 * PvP season rollover and its rank rewards, post-duel PvP effects, a news popup, event rewards and
 * chapter sync, an event gacha menu, and finally the town story. Each step either shows some UI
 * and subscribes to that UI's completion event, or calls the next step directly. A handler
 * unsubscribes and then calls the next step, so the steps run strictly one after another. Progress
 * lives in the PlayerManager profile, which is saved after each change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TownManager : BanditsSceneSingleton<TownManager>
{
    // Public Fields
    public string StartCheckpoint;

    // Public Properties
    public string SeededClass { get; private set; }
    public CharacterDataManager.Tier SeededTier { get; private set; }

    // Private Fields
    private List<PvPDataManager.PvPRewardData> seasonRewardData = new List<PvPDataManager.PvPRewardData>();
    /// <summary>
    /// Rebuilt on every HandleEventRewards call and handed to the treasure effect as its reward
    /// list.
    /// </summary>
    private List<RewardDataManager.RewardData> eventRewards = new List<RewardDataManager.RewardData>();

    /// <summary>
    /// Story keys during which CheckForEventGachaMenu does not open the gacha menu and starts the
    /// story instead.
    /// </summary>
    private List<string> superHackTime = new List<string>() {"0A", "1A", "2A", "3A", "5A", "7A", "10A", "12A", "13B", "14A", "33A", "46A", "59A"};

    // Private Interface
    void Start()
    {
        // Seed Story Manager with current storyEx state
        BanditsSingleton<DefaultStoryDelegate>.Instance.SetupStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx);

        // Start Story
        BanditsSingleton<SceneManager>.Instance.OnSceneLoaded += HandleSceneLoaded;
    }

    /// <summary>
    /// Unsubscribes first so this handler runs once per subscription made in Start. The rate popup
    /// step starts the chain, and the account link and interstitial calls follow at once without
    /// waiting for it.
    /// </summary>
    void HandleSceneLoaded()
    {
        BanditsSingleton<SceneManager>.Instance.OnSceneLoaded -= HandleSceneLoaded;

        HandleRatePopupStart();
        BanditsSingleton<GameManager>.Instance.AttemptKongregateAccountLink();
        BanditsSingleton<AdvertisingManager>.Instance.ShowStartupInterstitial();
    }

    void HandleRatePopupStart()
    {
        // The popup shows only when it has been requested and not yet completed. The request flag
        // is cleared before opening, so each request shows the popup once.
        if (BanditsSingleton<PlayerManager>.Instance.FindFlag("RatePopupShow") && !BanditsSingleton<PlayerManager>.Instance.FindFlag("RatePopupComplete"))
        {
            BanditsSingleton<PlayerManager>.Instance.SetFlag("RatePopupShow", false);
            BanditsSingleton<RatePopup>.Instance.OpenPopup();
            // The chain resumes with the PvP step only when this popup closes.
            BanditsSingleton<RatePopup>.Instance.Popup.OnPopupClose += HandleRatePopupClose;
        }
        else
        {
            HandlePvPStart();
        }
    }

    void HandlePvPStart()
    {
        // check for season rollover
        if (BanditsSingleton<PvPManager>.Instance.CalculateSeasonRollover())
            HandleSeasonRollover();
        else
            CheckForPvPEffect();
    }

    /// <summary>
    /// The last step of the chain. Start only sets the story up, so the story actually begins here.
    /// </summary>
    void HandleStoryStart()
    {
        BanditsSingleton<DefaultStoryDelegate>.Instance.StartStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx);
    }

    void HandleRatePopupClose()
    {
        // Detaches before continuing so a later close of the same popup does not rerun the PvP
        // step.
        BanditsSingleton<RatePopup>.Instance.Popup.OnPopupClose -= HandleRatePopupClose;
        HandlePvPStart();
    }

    void HandleSeasonRollover()
    {
        Hashtable paramTable = new Hashtable();
        paramTable["pageIndex"] = 0;
        paramTable["pageSize"] = 1;
        paramTable["season"] = BanditsSingleton<PlayerManager>.Instance.CurrentSeason;
        // Requests the first leaderboard page, of size one, for the season still stored on the
        // player. A failed response skips the rollover and leaves the stored season unchanged.
        NORBERIO.LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.SendAuthenticatedRequest("pvp/leaderboard", paramTable, (NORBERIO.Network.LGServerCommunication.LGResponse serverResponse) =>
        {
            if (serverResponse.Success)
            {
                ArrayList serverData = serverResponse.Object["data"] as ArrayList;
                // permanent fix for last season overlap between client and server go to next season if its there is only one result
                // last season is still in the request as null user

                if (serverData.Count == 2)
                {
                    // With exactly two entries, the last one is read as the player's rank for the
                    // ending season.
                    Hashtable countTable = serverData[serverData.Count - 1] as Hashtable;
                    int ownedRank = (int)countTable["rank"];

                    BanditsSingleton<PlayerManager>.Instance.AddQuestProgress("ParticipatePvPSeason", 1);

                    StartPvPSeasonRolloverEffect(ownedRank);
                }
                else
                {
                    // Any other entry count resets the season with no rank rewards and no quest
                    // progress.
                    ChangeSeason();
                    CheckForPvPEffect();
                }
            }
            else
                CheckForPvPEffect();
        }, NORBERIO.Network.LGServerCommunication.LGFailStyle.All, NORBERIO.Network.LGServerCommunication.RequestMode.Normal);
    }

    void StartPvPSeasonRolloverEffect(int previousSeasonRank)
    {

        List<RewardDataManager.RewardData> pvpRankRewards = new List<RewardDataManager.RewardData>();
        // A rank of zero or less earns nothing, but the season is still changed below.
        if (previousSeasonRank > 0)
        {
            // Looked up before ChangeSeason because that call overwrites CurrentSeason with the
            // new season's ID.
            PvPDataManager.SeasonData seasonData = BanditsSingleton<PvPDataManager>.Instance.FindSeason(BanditsSingleton<PlayerManager>.Instance.CurrentSeason);
            if (seasonData != null)
            for (int i = 0; i < seasonData.Rewards.Count; ++i)
            {
                PvPDataManager.PvPRewardData rewardData = seasonData.Rewards[i];
                // A reward qualifies when its Requirement is at or above the rank. For rank 3 with
                // top-player requirements 1, 10 and 100, the rewards for 10 and 100 are granted.
                if (rewardData.TopPlayers && rewardData.Requirement >= previousSeasonRank)
                    pvpRankRewards.Add(rewardData.RewardData);
            }
        }
        ChangeSeason();
        if (pvpRankRewards.Count > 0)
        {
            // The handler is attached before the effect begins; when the effect completes, the
            // chain continues with CheckForPvPEffect.
            BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete += HandlePvPSeasonRolloverRewardComplete;
            BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(pvpRankRewards, "PvP Season Reward", "PvP Season Reward", ZoneDataManager.Treasure.Normal, "Season Reward!", null);
        }
        else
        {
            HandlePvPSeasonRolloverRewardComplete();
        }
    }

    void ChangeSeason()
    {
        // Zeroes the badge resource, moves the player to PvPDataManager's current season, clears
        // the streak and saves.
        PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("PvP Season Reset", "PvP Menu", PlayerManager.TransactionRecord.AcquireType.Earned, true);
        BanditsSingleton<PlayerManager>.Instance.SetResource(BanditsSingleton<ResourceDataManager>.Instance.BadgeID, 0, record, "PvP Season Reward");
        BanditsSingleton<PlayerManager>.Instance.CurrentSeason = BanditsSingleton<PvPDataManager>.Instance.CurrentSeason.ID;
        BanditsSingleton<PlayerManager>.Instance.CurrentStreak = 0;
        BanditsSingleton<PlayerManager>.Instance.Save();
    }

    void HandlePvPSeasonRolloverRewardComplete()
    {
        BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete -= HandlePvPSeasonRolloverRewardComplete;
        CheckForPvPEffect();
    }

    void CheckForPvPEffect()
    {
        // A win or a loss waits for the PvP effect to complete before opening the PvP menu. Any
        // other duel state goes straight to the news step.
        if (BanditsSingleton<GameManager>.Instance.PvPState == GameManager.PvPDuelState.Win)
        {
            BanditsSingleton<PvPEffect>.Instance.OnEffectComplete += HandlePvPEffectComplete;
            BanditsSingleton<TownUIManager>.Instance.PvPMenu.HandlePostDuelWin();
        }
        else if (BanditsSingleton<GameManager>.Instance.PvPState == GameManager.PvPDuelState.Loss)
        {
            BanditsSingleton<PvPEffect>.Instance.OnEffectComplete += HandlePvPEffectComplete;
            BanditsSingleton<TownUIManager>.Instance.PvPMenu.HandlePostDuelLoss();
        }
        else
        {
            CheckForNews();
        }
    }

    private void HandlePvPEffectComplete()
    {
        BanditsSingleton<PvPEffect>.Instance.OnEffectComplete -= HandlePvPEffectComplete;
        BanditsSingleton<TownUIManager>.Instance.OpenPvPMenu();
        BanditsSingleton<TownUIManager>.Instance.OnMenuClose += HandleMenuClose;
    }

    private void HandleMenuClose(TownUIManager.State state)
    {
        BanditsSingleton<TownUIManager>.Instance.OnMenuClose -= HandleMenuClose;
        // The handler is removed whichever menu closed, but only a PvP menu close resumes the
        // chain. Closing any other menu ends the sequence here.
        if (state == TownUIManager.State.PvP)
        {
            CheckForNews();
        }
    }

    void CheckForNews()
    {
        // With no parsed news this stays int.MinValue, so the newer-news test can never pass and
        // only NextNewsTime can trigger the popup.
        int lastNewsTime = int.MinValue;
        for (int i = 0; i < BanditsSingleton<NewsDataManager>.Instance.ParsedNews.Count; ++i)
        {
            lastNewsTime = Mathf.Max(lastNewsTime, BanditsSingleton<NewsDataManager>.Instance.ParsedNews[i].StartTime);
        }
        // News is never shown before the tutorial is done or on the first session.
        if (BanditsSingleton<PlayerManager>.Instance.TutorialCompleted && BanditsSingleton<PlayerManager>.Instance.ProfileData.SessionCount > 1)
        {
            if (BanditsSingleton<PlayerManager>.Instance.ProfileData.LastNewsTime < lastNewsTime || BanditsSingleton<GameManager>.Instance.CurrentTime >= BanditsSingleton<PlayerManager>.Instance.ProfileData.NextNewsTime)
            {
                // Both times are saved before opening, so the popup shows again only for newer
                // news or after the next midnight.
                BanditsSingleton<PlayerManager>.Instance.ProfileData.LastNewsTime = lastNewsTime;
                BanditsSingleton<PlayerManager>.Instance.ProfileData.NextNewsTime = GeneralUtils.NextMidnight(BanditsSingleton<GameManager>.Instance.CurrentTime);
                BanditsSingleton<PlayerManager>.Instance.Save();

                BanditsSingleton<NewsPopup>.Instance.Popup.OnPopupClose += HandleNewsPopupClose;
                BanditsSingleton<NewsPopup>.Instance.OpenPopup();
            }
            else
            {
                CheckForEvent();
            }			
        }
        else
        {
            CheckForEvent();
        }
    }

    void HandleNewsPopupClose()
    {
        BanditsSingleton<NewsPopup>.Instance.Popup.OnPopupClose -= HandleNewsPopupClose;
        CheckForEvent();
    }

    // Public Methods
    public void SeedHeroPurchase(string seededClass, CharacterDataManager.Tier seededTier)
    {
        // Kept until ResetHeroPurchase clears them back to an empty class and Tier.None.
        SeededClass = seededClass;
        SeededTier = seededTier;
    }

    public void ResetHeroPurchase()
    {
        SeededClass = string.Empty;
        SeededTier = CharacterDataManager.Tier.None;
    }

    public void StartCurrentStory()
    {
        // Sets the story up again from the saved key before starting it. HandleStoryStart relies
        // on the setup already done in Start.
        BanditsSingleton<DefaultStoryDelegate>.Instance.SetupStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx);
        BanditsSingleton<DefaultStoryDelegate>.Instance.StartStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx);
    }

    public void ContinueStory()
    {
        BanditsSingleton<DefaultStoryDelegate>.Instance.ContinueStory(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx);
    }

    private void CheckForEvent()
    {
        if (BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.ChapterID > 0)
        {
            // HandleEventRewards has already begun the effect when it returns a positive count, so
            // the completion handler is attached afterwards.
            int rewards = HandleEventRewards();
            if (rewards > 0)
                BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete += HandleEventRewardEffectComplete;
            else
                UpdateEvent();
        }
        else
        {
            UpdateEvent();
        }
    }

    void HandleEventRewardEffectComplete()
    {
        BanditsSingleton<TreasureReceiveEffect>.Instance.OnEffectComplete -= HandleEventRewardEffectComplete;
        UpdateEvent();
    }

    private void UpdateEvent()
    {
        EventDataManager.ChapterData profileChapter = BanditsSingleton<EventDataManager>.Instance.FindChapter(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.ChapterID);
        EventDataManager.ChapterData currentChapter = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;

        // No current chapter clears the event profile, and a different chapter clears it and
        // adopts the current chapter's ID. A matching chapter leaves progress intact, and the
        // profile is saved in all three cases.
        if(currentChapter == null)
        {
            BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.Reset();
        }
        else if (currentChapter != profileChapter)
        {
            BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.Reset();
            BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.ChapterID = currentChapter.ID;
        }

        BanditsSingleton<PlayerManager>.Instance.Save();

        CheckForEventGachaMenu();
    }

    /// <summary>
    /// Grants every unclaimed chapter reward whose requirement the player's event item count meets,
    /// and starts the treasure effect when any are granted. Returns how many were granted, and
    /// returns zero when no chapter is set.
    /// </summary>
    public int HandleEventRewards()
    {
        eventRewards.Clear();
        if (BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.ChapterID > 0)
        {
            EventDataManager.ChapterData profileChapter = BanditsSingleton<EventDataManager>.Instance.FindChapter(BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.ChapterID);
            int eventItemCount = BanditsSingleton<PlayerManager>.Instance.FindItemQuantity(profileChapter.ItemData.ID);
            for (int i = 0; i < profileChapter.Rewards.Count; ++i)
            {
                EventDataManager.RewardData reward = profileChapter.Rewards[i];
                // For example, with 25 items, requirements of 10, 20 and 50, and 10 already
                // claimed, only the 20 reward is granted.
                if (eventItemCount >= reward.Requirement && !BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.EventRewards.Contains(reward.ID))
                {
                    eventRewards.Add(reward.Reward);
                    // Each reward is recorded as claimed as soon as it is added, so a later call
                    // skips it.
                    BanditsSingleton<PlayerManager>.Instance.ProfileData.EventProfile.AddEventReward(reward.ID);
                }
            }

            if (eventRewards.Count > 0)
            {
                BanditsSingleton<TreasureReceiveEffect>.Instance.BeginEffect(eventRewards, profileChapter.Name + " Event Reward", profileChapter.LocalizedName, ZoneDataManager.Treasure.Normal, "Event Reward!", null);
            }
        }

        return eventRewards.Count;
    }

    private void CheckForEventGachaMenu()
    {
        // The menu opens only while the event flag is set and the story key is outside
        // superHackTime. The flag is cleared first so the menu opens once, and the story is not
        // started on this path.
        if (BanditsSingleton<GameManager>.Instance.FindFlag("EventOpenGachaMenu") && !superHackTime.Contains(BanditsSingleton<PlayerManager>.Instance.ProfileData.TownProfile.TownStoryEx))
        {
            BanditsSingleton<GameManager>.Instance.SetFlag("EventOpenGachaMenu", false);
            BanditsSingleton<EventGachaMenu>.Instance.OpenMenu();
        }
        else
        {
            HandleStoryStart();
        }
    }
}
