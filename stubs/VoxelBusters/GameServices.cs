// Stand-in for the VoxelBusters native plugins' game services (Game Center / Google Play Games): always available,
// the local user signs in, scores and achievement progress are kept in memory, the native UIs print what they would
// show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope
    {
        ALL_TIME
    }

    public class GameServices
    {
        private const double CompletedProgress = 100.0;

        private readonly LocalUser _localUser = new LocalUser();
        private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
        private readonly Dictionary<string, double> _achievementProgress = new Dictionary<string, double>();

        public LocalUser LocalUser
        {
            get { return _localUser; }
        }

        /// <summary>
        /// The last score reported, by leaderboard global id.
        /// </summary>
        public Dictionary<string, long> Scores
        {
            get { return _scores; }
        }

        /// <summary>
        /// The last progress reported (100 is completed), by achievement global id.
        /// </summary>
        public Dictionary<string, double> AchievementProgress
        {
            get { return _achievementProgress; }
        }

        public bool IsAvailable()
        {
            return true;
        }

        public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion)
        {
            _scores[globalID] = score;
            // The callback runs before this method returns; the plugin's native services answer
            // later.
            if (onCompletion != null)
                onCompletion(true, null);
        }

        public void ReportProgressWithGlobalID(string globalID, double progress, Action<bool, string> onCompletion)
        {
            _achievementProgress[globalID] = progress;
            if (onCompletion != null)
                onCompletion(true, null);
        }

        public void LoadAchievements(Action<Achievement[], string> onCompletion)
        {
            var achievements = _achievementProgress.Select(p => new Achievement(p.Key, p.Value >= CompletedProgress)).ToArray();
            if (onCompletion != null)
                onCompletion(achievements, null);
        }

        public void ShowAchievementsUI(Action<string> onCompletion)
        {
            Console.WriteLine("Achievements:");
            foreach (var progress in _achievementProgress)
                Console.WriteLine("  " + progress.Key + ": " + progress.Value + "%");
            if (onCompletion != null)
                onCompletion(null);
        }

        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            long score;
            Console.WriteLine("Leaderboard " + globalID + " (" + timeScope + "): " + (_scores.TryGetValue(globalID, out score) ? score.ToString() : "no score"));
            if (onCompletion != null)
                onCompletion(null);
        }
    }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            IsAuthenticated = true;
            if (onCompletion != null)
                onCompletion(true, null);
        }
    }

    public class Achievement
    {
        internal Achievement(string globalIdentifier, bool completed)
        {
            GlobalIdentifier = globalIdentifier;
            Completed = completed;
        }

        public string GlobalIdentifier { get; private set; }

        public bool Completed { get; private set; }
    }
}
