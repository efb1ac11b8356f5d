// Stand-in for Unity's Social API (the sign-in service behind achievements and leaderboards): the local user
// signs in at once, and reported progress and scores are kept, so a test can see them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get { return authenticated ? "Player" : ""; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }
    }

    public static class Social
    {
        public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok)
            {
                Progress[achievementID] = progress;
            }
            callback?.Invoke(ok);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok)
            {
                Scores[board] = score;
            }
            callback?.Invoke(ok);
        }
    }
}
