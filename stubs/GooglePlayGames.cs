// Stand-in for the Google Play Games plug-in, a sign-in service that is not on this machine: signing in succeeds
// unless a test sets authenticates to false, and the scores and achievements reported are kept in memory for the
// run and printed by the leaderboard and achievement lists.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        public bool authenticates = true;

        /// <summary>
        /// This calls back at once with the authenticates flag, while the real plug-in signs in
        /// through Google Play Games.
        /// </summary>
        public void Authenticate(Action<bool> callback) => callback(authenticates);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            achievements[achievementID] = achievements.GetValueOrDefault(achievementID) + steps;
            callback(true);
        }

        public void ShowLeaderboardUI() => Show("leaderboards", scores.Select(s => $"{s.Key} {s.Value}"));
        public void ShowAchievementsUI() => Show("achievements", achievements.Select(a => $"{a.Key} {a.Value}"));

        static void Show(string title, IEnumerable<string> rows) =>
            Console.WriteLine(title + ":" + (rows.Any() ? "\n  " + string.Join("\n  ", rows) : " (none yet)"));
    }
}

namespace GooglePlayGames.BasicApi
{
    // SinglePlayer names this namespace in a using line and uses nothing of it.
    public class Placeholder { }
}
