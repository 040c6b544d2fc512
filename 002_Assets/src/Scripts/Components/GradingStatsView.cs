/*
 * Holds a Grading value and the text fields for one row of per-grading statistics. It declares no
 * behaviour of its own.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class GradingStatsView : IoView
    {
        public Grading Grading { get; set; }

        public Text GradingName;
        public Text Plays;
        public Text Completes;
        public Text BestTime;
        public Text WorstTime;
        public Text AvgTime;
        public Text TotalTime;
        public Text RemotePlays;
        public Text RemoteCompleted;
    }
}
