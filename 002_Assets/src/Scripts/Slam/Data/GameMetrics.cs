/*
 * Counters of moves, annotations, helps, time and per-grading plays and completions. The logger
 * keeps one instance for the current game and one overall, and applies most updates to both.
 */
using Assets.BrareNia.Slam;
using Assets.BrareNia.Slam.Milestones;
using Assets.Sudoku.Sudoku.Solver.Data;
using Newtonsoft.Json;

namespace Assets.Scripts.Slam.Data
{
    public class GameMetrics
    {
        public GameMetrics()
        {
            // All four counters are created here so the logger's increments never meet a null
            // counter.
            PlaysPerGrading = new EventCounter();
            RemotePlaysPerGrading = new EventCounter();
            CompletedPerGrading = new EventCounter();
            RemoteCompletedPerGrading = new EventCounter();
        }

        public long Plays { get; set; }

        public long Annotations { get; set; }

        public int Hints { get; set; }

        public int LastValidBoard { get; set; }

        public long TotalTimeInPuzzles { get; set; }

        public EventCounter PlaysPerGrading { get; set; }

        public EventCounter CompletedPerGrading { get; set; }

        public EventCounter RemotePlaysPerGrading { get; set; }

        public EventCounter RemoteCompletedPerGrading { get; set; }

        public bool IsDailyChallenge { get; set; }

        /// <summary>
        /// Checks whether the counter has a key equal to the grading's ToString name.
        /// </summary>
        public bool HasCompletedWithDifficulty(Grading grading)
        {
            return CompletedPerGrading.ContainsKey(grading.ToString());
        }

        /// <summary>
        /// Same check against remote completions, which RemoteGameComplete records.
        /// </summary>
        public bool HasCompletedRemoteWithDifficulty(Grading grading)
        {
            return RemoteCompletedPerGrading.ContainsKey(grading.ToString());
        }
    }
}
