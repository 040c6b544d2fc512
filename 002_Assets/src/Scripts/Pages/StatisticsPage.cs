/*
 * Fills a statistics popup from the metrics in the data context each time it appears. It writes
 * the overall totals first, then one row of the same figures for every Grading value. The
 * per-grading rows are built once by cloning a template view, and later appearances reuse them. A
 * time of zero means there is no data and is shown as "-". Completion counts also show their share
 * of plays as a percentage.
 */
using System;
using System.Linq;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class StatisticsPage : PopupPage<MetricsController>
	{
		public Text Plays;
		public Text Completes;
		public Text BestTime;
		public Text WorstTime;
		public Text AvgTime;
		public Text TotalTime;
		public Text LongestStreak;
		public Text HintsUsed;
		public Text LastValidBoard;
		public Text DailyChallenges;
		public Text RemotePlays;
		public Text RemoteCompleted;

		public GradingStatsView GradingStat;

		/// <summary>
		/// One view per Grading value, in enum order. It stays null until the first OnAppearing
		/// calls EnsureGradings.
		/// </summary>
		private GradingStatsView[] _gradings;

		protected override void OnAppearing()
		{
			base.OnAppearing();

			var m = DataContext.Metrics;

			var plays = m.OverallGameMetrics.PlaysPerGrading.Total;
			Plays.text = plays.ToString();
			Completes.text = GetCompletes(m.OverallGameMetrics.CompletedPerGrading.Total, plays);
			BestTime.text = GetBestTime();
			WorstTime.text = GetWorstTime();
			// The sum of TotalTime over all grading entries feeds both the overall average and the
			// overall total.
			var totalTime = m.GradingTimes.Sum(g => g.Value.TotalTime);
			AvgTime.text = GetAvgTime(totalTime, plays);
			TotalTime.text = ProcessTime(totalTime);
			LongestStreak.text = m.LongestStreak.ToString();
			HintsUsed.text = m.OverallGameMetrics.Hints.ToString();
			LastValidBoard.text = m.OverallGameMetrics.LastValidBoard.ToString();
			DailyChallenges.text = m.DailyChallengesCompleted.ToString();

			var remotePlays = m.OverallGameMetrics.RemotePlaysPerGrading.Total;
			RemotePlays.text = remotePlays.ToString();
			RemoteCompleted.text = GetCompletes(m.OverallGameMetrics.RemoteCompletedPerGrading.Total, remotePlays);

			// This must run before the loop, because _gradings is still null on the first
			// appearance.
			EnsureGradings();

			foreach (var g in _gradings)
			{
				plays = m.OverallGameMetrics.PlaysPerGrading.Get(g.Grading);
				g.Plays.text = plays.ToString();
				g.Completes.text = GetCompletes(m.OverallGameMetrics.CompletedPerGrading.Get(g.Grading), plays);
				var gradingTimeMetrics = m.GradingTimes[g.Grading];
				g.BestTime.text = ProcessTime(gradingTimeMetrics.BestTime);
				g.WorstTime.text = ProcessTime(gradingTimeMetrics.WorstTime);
				g.AvgTime.text = GetAvgTime(gradingTimeMetrics.TotalTime, plays);
				g.TotalTime.text = ProcessTime(gradingTimeMetrics.TotalTime);

				remotePlays = m.OverallGameMetrics.RemotePlaysPerGrading.Get(g.Grading);
				g.RemotePlays.text = remotePlays.ToString();
				g.RemoteCompleted.text = GetCompletes(m.OverallGameMetrics.RemoteCompletedPerGrading.Get(g.Grading), remotePlays);
			}
		}

		private string GetAvgTime(float totalTime, int plays)
		{
			// If either value is zero the method returns "-", which also avoids dividing by zero
			// plays. For example, a totalTime of 300 over 4 plays passes 75 to TimeToPrettyString.
			if (plays == 0 || totalTime == 0)
			{
				return "-";
			}

			return BoardHelper.TimeToPrettyString(totalTime/plays);
		}

		private string ProcessTime(float time)
		{
			if (time == 0)
			{
				return "-";
			}

			return BoardHelper.TimeToPrettyString(time);
		}

		private void EnsureGradings()
		{
			if (_gradings != null)
			{
				return;
			}

			var gradings = Enum.GetValues(typeof (Grading));
			_gradings = new GradingStatsView[gradings.Length];
			// The template view fills slot 0 and serves the first enum value. Because of this, the
			// null check below only clones views for the later slots, each under the template's
			// parent, while every slot still gets its name and grading set.
			_gradings[0] = GradingStat;
			var i = 0;

			foreach (Grading gr in gradings)
			{
				if (_gradings[i] == null)
				{
					_gradings[i] = Instantiate(GradingStat.gameObject, GradingStat.transform.parent).GetComponent<GradingStatsView>();
				}
				_gradings[i].GradingName.text = StringResources.GetLocalisedString(gr);
				_gradings[i].Grading = gr;
				i++;
			}
		}

		public string GetBestTime()
		{
			// Entries whose BestTime is 0 are treated as never timed and skipped before taking the
			// minimum. For example, best times of 0, 95 and 120 give 95.
			var entriesWithData = DataContext.Metrics.GradingTimes.Where(t => t.Value.BestTime != 0).ToList();

			if (!entriesWithData.Any())
			{
				return "-";
			}

			return BoardHelper.TimeToPrettyString(entriesWithData.Min(t => t.Value.BestTime));
		}

		public string GetWorstTime()
		{
			// Zero worst times are skipped, and the maximum of the rest is shown. If no entries
			// remain, the result is "-".
			var entriesWithData = DataContext.Metrics.GradingTimes.Where(t => t.Value.WorstTime != 0).ToList();

			if (!entriesWithData.Any())
			{
				return "-";
			}

			return BoardHelper.TimeToPrettyString(entriesWithData.Max(t => t.Value.WorstTime));
		}


		public string GetCompletes(int completed, int total)
		{
			// When completed and total are both zero the float division gives NaN, and only the
			// count is shown. For example, 3 of 4 gives "3 (75.0 %)", with the exact percent
			// layout following the current culture.
			var pd = (float) completed/total;
			if (float.IsNaN(pd))
			{
				return completed.ToString();
			}

			return string.Format("{0} ({1})", completed, pd.ToString("P1"));
		}
	}
}
