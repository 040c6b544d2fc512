/*
 * Contract for platform game services: logging in, reporting achievements and showing their UI,
 * and reporting leaderboard scores for time and completions per Grading, daily counts and plays.
 * IsServiceInstalled and IsAvailable expose the service state. AchievementCompleted passes a
 * string for each completed achievement.
 */
using Assets.Scripts.Slam.Achievements;
using Assets.Sudoku.Sudoku.Solver.Data;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Services.GameServices
{
    public interface IGameServices
    {
        event Action<string> AchievementCompleted;
        List<string> Leaderboards { get; }
        bool IsServiceInstalled { get; }
        bool IsAvailable { get; }
        List<IAchievement> AchievementList { get; set; }

        void Login(Action<bool> onComplete);
        void ReportAchievement(IAchievement a);
        bool ShowAchievementsUi();
        void ReportCompletedAchievements(ICollection<string> completedAchs);

        void ReportTime(Grading g, float time);
        void ReportComplete(Grading g, int count);
        void ReportDaily(int count);
        /// <summary>
        /// coop defaults to false, so a call without it reports solo plays.
        /// </summary>
        void ReportPlays(long plays, bool coop = false);
        void ShowLeaderboardUi(string leaderboard);
    }
}
