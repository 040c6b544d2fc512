/*
 * An IGameServices implementation with no platform service behind it. It reports itself as neither
 * installed nor available, fails Login at once, and leaves the score and leaderboard calls empty.
 * Only ReportAchievement does work, by queuing the achievement on the in-game banner. Leaderboards
 * has a private setter and is never assigned here, so it stays null.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Achievements;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Services.GameServices
{
    public class UwpGameServices : IGameServices
	{
		public event Action<string> AchievementCompleted;

		public List<string> Leaderboards { get; private set; }

		public bool IsServiceInstalled
		{
			get { return false; }
		}

		public bool IsAvailable
		{
			get { return false; }
		}

		public List<IAchievement> AchievementList { get; set; }

		public void Login(Action<bool> onComplete)
		{
			onComplete(false);
		}

		public void ReportAchievement(IAchievement a)
		{
			// This depends on GameAchievementReporter.Instance, which is set in that component's
			// Start. A call before then throws NullReferenceException.
			GameAchievementReporter.Instance.ReportAchievement(a);
		}

		public bool ShowAchievementsUi()
		{
			return false;
		}

		public void ReportCompletedAchievements(ICollection<string> completedAchs)
		{
		}

		public void ReportTime(Grading grading, float time)
		{
		}

		public void ReportComplete(Grading g, int count)
		{
		}

		public void ReportDaily(int count)
		{
		}

		public void ReportPlays(long plays, bool coop = false)
		{
		}

		public void ShowLeaderboardUi(string leaderboard)
		{
		}
	}
}
