/*
 * Completes once the overall number of games started at one grading reaches a goal. On every
 * change it reads that grading's entry from PlaysPerGrading and returns it as progress.
 */
using System.ComponentModel;
using Assets.BrareNia.Slam.Milestones;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public class PlayXOfGradingAchievement : AchievementBase
    {
        private readonly Grading _grading;

        public PlayXOfGradingAchievement(Grading grading, int goal) : base(grading, goal)
        {
            _grading = grading;

            Goal = goal;
        }

        public override void SetupMilestone()
        {
            ConfigureForProgress(Metrics.OverallGameMetrics.PlaysPerGrading, OnPlaysPerGrandingChanged);
        }

        private float OnPlaysPerGrandingChanged(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            var value = Metrics.OverallGameMetrics.PlaysPerGrading.Get(_grading);
            // Completion is only set here, never cleared, so it stays completed afterwards; e.g.
            // goal 10 and a count of 10 completes.
            if (value >= Goal)
            {
                IsCompleted = true;
            }
            return value;
        }
    }
}
