// Stand-in for the Google Play Games sign-in service: sign-in itself goes through UnityEngine.Social;
// this keeps incremental achievement steps, signs out of Social and logs the leaderboard UI.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform s_Instance;

        // Steps reported so far, by achievement id.
        public Dictionary<string, int> Steps = new Dictionary<string, int>();

        public static PlayGamesPlatform Instance
        {
            get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); }
        }

        // Makes this the platform behind Social; Social's stand-in already plays that part.
        public static void Activate() { }

        public void SignOut() { Social.SignOut(); }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            int current;
            Steps.TryGetValue(id, out current);
            Steps[id] = current + steps;
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI(string id) { Debug.Log("GooglePlay: leaderboard " + id); }
    }
}
