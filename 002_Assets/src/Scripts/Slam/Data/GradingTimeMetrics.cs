/*
 * Holds remote game details and per-grading best, worst and total times. GradingMetricsCollection
 * pre-fills an entry for every Grading value, so the logger can index it by a puzzle's difficulty
 * without adding keys first.
 */
using System;
using System.Collections.Generic;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam.Data
{
    public class RemoteGameMetrics
    {
        public RemoteGameMetrics()
        {
        }

        public SudokuRemoteGameType RemoteType { get; set; }

        public bool IsDaily { get; set; }

        public float InitialTime { get; set; }
    }

    public class GradingTimeMetrics
    {
        public GradingTimeMetrics()
        {

        }

        public Grading Grading { get; set; }

        /// <summary>
        /// Zero means no time recorded yet; the logger treats zero as unset for both best and
        /// worst.
        /// </summary>
        public float BestTime { get; set; }

        public float WorstTime { get; set; }

        public float TotalTime { get; set; }

    }

    public class GradingMetricsCollection : Dictionary<Grading, GradingTimeMetrics>
    {
        public GradingMetricsCollection()
        {
            var values = Enum.GetValues(typeof(Grading));
            foreach (Grading grading in values)
            {
                Add(grading, new GradingTimeMetrics());
            }
        }
    }
}
