/*
 * Decides when to show startup, post-duel and rewarded-video ads, and reports each ad's start and
 * end as analytics events. Init subscribes to the ad singleton's availability, close and
 * completion callbacks. The cached availability flag gates both interstitial paths. Each Show
 * method stores a context string in contextOfOffer before sending the start event. The close and
 * completion handlers read that same field, so an end event carries the context of the most recent
 * show call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvertisingManager : BanditsSingleton<AdvertisingManager> {
  /// <summary>
  /// Updated only by HandleInterstitialAvailability. It stays false until the ad singleton reports
  /// availability, so no interstitial shows before that.
  /// </summary>
  private bool interstitialAvailable = false;

  /// <summary>
  /// Set by ShowRewardedVideo and read when the video completes to describe the reward. It is null
  /// until the first rewarded video is requested.
  /// </summary>
  private TheaterDataManager.TheaterData theaterData;

  private string contextOfOffer = null;

  protected override void Init() {
    base.Init();

    NORBERIO.Advertising.LGSupersonicManager.Instance.OnInterstitialAvailability += HandleInterstitialAvailability;
    NORBERIO.Advertising.LGSupersonicManager.Instance.OnInterstitialDidClose += HandleInterstitialDidClose;
    NORBERIO.Advertising.LGSupersonicManager.Instance.OnRewardedVideoComplete += HandleRewardedVideoComplete;
  } // end Init
  
  protected override void OnDestroy() {
    base.OnDestroy();
    
    // Each unsubscribe is guarded by Initialized, so teardown does not reach Instance when the ad
    // singleton was never set up.
    if(NORBERIO.Advertising.LGSupersonicManager.Initialized) {
      NORBERIO.Advertising.LGSupersonicManager.Instance.OnInterstitialAvailability -= HandleInterstitialAvailability;
    }

    if(NORBERIO.Advertising.LGSupersonicManager.Initialized) {
      NORBERIO.Advertising.LGSupersonicManager.Instance.OnInterstitialDidClose -= HandleInterstitialDidClose;
    }

    if(NORBERIO.Advertising.LGSupersonicManager.Initialized) {
      NORBERIO.Advertising.LGSupersonicManager.Instance.OnRewardedVideoComplete -= HandleRewardedVideoComplete;
    }
  } // end OnDestroy

  #region Event Handlers
  private void HandleInterstitialAvailability(bool available) {
    interstitialAvailable = available;
  } // end HandleInterstitialAvailability
  #endregion
  
  public void ShowStartupInterstitial() {
    // The flag is set before the level test below. Once a startup attempt passes the availability
    // and purchase checks, later calls do nothing while the flag stays set, even if the level
    // turned out too low.
    if(BanditsSingleton<GameManager>.Instance.FindFlag("StartupInterstitial") == false) {
      if(interstitialAvailable) {
        if(BanditsSingleton<PlayerManager>.Instance.HasMadePurchase == false) {
          BanditsSingleton<GameManager>.Instance.SetFlag("StartupInterstitial", true);
          
          if(BanditsSingleton<PlayerManager>.Instance.TownLevel >= int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AdLevelStart"))) {
            int startupDelta = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AdStartupDelta"));
            
            // The persisted counter rises by one per qualifying startup and is not reset here.
            // With AdStartupDelta 3, the first two startups show nothing, and the third and every
            // later one shows an ad. A delta of 0 or less turns the startup ad off.
            if(startupDelta > 0) {
              BanditsSingleton<PlayerManager>.Instance.ProfileData.StartupInterstitial++;
              BanditsSingleton<PlayerManager>.Instance.Save();
              
              if(BanditsSingleton<PlayerManager>.Instance.ProfileData.StartupInterstitial >= startupDelta) {
                NORBERIO.Advertising.LGSupersonicManager.Instance.ShowInterstitial();
                
                contextOfOffer = "Startup";
                SendAdStartEvent(false, "Interstitial");
              }
            }
          }
        }
      }
    }
  } // end ShowStartupInterstitial

  public void ShowDuelInterstitial() {
    if(interstitialAvailable) {
      if(BanditsSingleton<PlayerManager>.Instance.HasMadePurchase == false) {
        if(BanditsSingleton<PlayerManager>.Instance.TownLevel >= int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AdLevelStart"))) {
          // No duel ad while the player's stamina quantity is zero or less.
          if(BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.StaminaID) > 0) {
          int startupDelta = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AdDuelStart"));
          int duelsStartingPoint = int.Parse(BanditsSingleton<GeneralDataManager>.Instance.FindValue("AdDuelDelta"));

          // With AdDuelStart 3 and AdDuelDelta 5, the test passes at 3 duels and at every multiple
          // of 8 (8, 16, 24). A DuelsPlayed of 0 also passes the modulo test.
          if(BanditsSingleton<GameManager>.Instance.DuelsPlayed == startupDelta ||
            (BanditsSingleton<GameManager>.Instance.DuelsPlayed % (startupDelta + duelsStartingPoint)) == 0) {
            NORBERIO.Advertising.LGSupersonicManager.Instance.ShowInterstitial();

            contextOfOffer = "DuelOver";
            SendAdStartEvent(false, "Interstitial");
          }
          }
        }
      }
    }
  } // end ShowDuelInterstitial

  public void ShowRewardedVideo(TheaterDataManager.TheaterData theaterData) {
    this.theaterData = theaterData;
    NORBERIO.Advertising.LGSupersonicManager.Instance.ShowRewardedVideo();
    
    contextOfOffer = "Theater";
    SendAdStartEvent(true, "Rewarded Video");
  } // end ShowRewardedVideo

  private void SendAdStartEvent(bool isOptional, string adType) {
    Dictionary<string, object> eventParams = new Dictionary<string, object>() {
                                              {"is_optional", isOptional},
                                              {"ad_type", adType},
                                              {"context_of_offer", contextOfOffer}
                                            };
    BanditsSingleton<KongregateManager>.Instance.SendEvent("ad_start", eventParams);
  } // end SendAdStartEvent

  /// <summary>
  /// Shares the ad_type and context_of_offer keys with the start event. Reward is null for
  /// interstitials.
  /// </summary>
  private void SendAdEndEvent(string reward, string adType) {
    Dictionary<string, object> eventParams = new Dictionary<string, object>() {
                                              {"reward", reward},
                                              {"ad_type", adType},
                                              {"context_of_offer", contextOfOffer}
                                            };
    BanditsSingleton<KongregateManager>.Instance.SendEvent("ad_end", eventParams);
  } // end SendAdEndEvent
  
  #region Event Handlers
  private void HandleInterstitialDidClose() {
    SendAdEndEvent(null, "Interstitial");
  } // end HandleInterstitialDidClose

  private void HandleRewardedVideoComplete(SupersonicPlacement supersonicPlacement) {
    // A stored reward with quantity 50 and name X gives "50 X". This relies on ShowRewardedVideo
    // having stored theaterData first.
    string reward = theaterData.Reward.RawQuantity.ToString() + " " + theaterData.Reward.Name;

    SendAdEndEvent(reward, "Rewarded Video");
  } // end HandleRewardedVideoComplete
  #endregion
} // end AdvertisingManager
