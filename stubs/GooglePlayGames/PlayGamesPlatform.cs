// Stand-in for the Google Play Games plugin's platform (GooglePlayGames): signs in a local player and prints what it reports.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public string id { get; private set; }
        public string userName { get; private set; }
        public bool authenticated { get; private set; }

        // There is no service to ask, so sign-in always succeeds as a local player.
        public void Authenticate(Action<bool> callback)
        {
            id = "local";
            userName = "Player";
            authenticated = true;
            callback(true);
        }

        internal void SignOut() { authenticated = false; }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesClientConfiguration configuration;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public ILocalUser localUser { get { return user; } }

        /// <summary>
        /// Stored, but nothing here reads it, unlike the real plugin.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config) { configuration = config; }

        public static PlayGamesPlatform Activate()
        {
            // Each call builds a new platform and user, where the real Activate returns one shared
            // instance.
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void SignOut() { user.SignOut(); }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) Console.WriteLine("Report progress {0} to {1}", progress, achievementID);
            callback(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) Console.WriteLine("Report score {0} to {1}", score, board);
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            if (user.authenticated) Console.WriteLine("Leaderboard UI opened");
        }

        public void ShowAchievementsUI()
        {
            if (user.authenticated) Console.WriteLine("Achievements UI opened");
        }
    }
}
