// Stand-ins for the maker's ads client (Supersonic through LGSupersonicManager: interstitials and
// rewarded videos that "play" and complete at once) and local notifications (kept in a list).
using System;
using System.Collections.Generic;

namespace NORBERIO.Advertising
{
    public class LGSupersonicManager : LGSingleton<LGSupersonicManager>
    {
        public event Action<bool> OnInterstitialAvailability;
        public event Action OnInterstitialDidClose;
        public event Action<SupersonicPlacement> OnRewardedVideoComplete;
        public event Action OnRewardedVideoAdClosed;

        public bool InterstitialsReady { get; private set; }
        public bool RewardedVideosReady { get; private set; }
        public int InterstitialsShown { get; private set; }
        public int RewardedVideosShown { get; private set; }

        public void InitializeInterstitials(string userId)
        {
            InterstitialsReady = true;
            OnInterstitialAvailability?.Invoke(true);
        }

        public void InitializeRewardedVideos(string userId)
        {
            RewardedVideosReady = true;
        }

        public bool CanShowRewardedVideo
        {
            get { return RewardedVideosReady; }
        }

        public void ShowInterstitial()
        {
            InterstitialsShown++;
            OnInterstitialDidClose?.Invoke();
            OnInterstitialAvailability?.Invoke(true);
        }

        public void ShowRewardedVideo()
        {
            RewardedVideosShown++;
            OnRewardedVideoComplete?.Invoke(new SupersonicPlacement("DefaultRewardedVideo", "Bonus", 1));
            OnRewardedVideoAdClosed?.Invoke();
        }
    }
}

namespace NORBERIO
{
    public class LGNotificationManager : LGSingleton<LGNotificationManager>
    {
        public class Notification
        {
            public int ID;
            public string Text;
            public int Seconds;
        }

        public readonly List<Notification> Scheduled = new List<Notification>();
        private int nextId = 1;

        public bool Schedule { get; set; }
        public bool Registered { get; private set; }

        public void RegisterForLocalNotifications()
        {
            Registered = true;
        }

        public int ScheduleNotification(string text, int seconds)
        {
            Notification n = new Notification { ID = nextId++, Text = text, Seconds = seconds };
            Scheduled.Add(n);
            return n.ID;
        }

        public void UnscheduleNotification(int id)
        {
            Scheduled.RemoveAll(n => n.ID == id);
        }
    }
}
