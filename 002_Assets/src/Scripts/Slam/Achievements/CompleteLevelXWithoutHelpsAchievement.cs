/*
 * When the current game metrics list plays for the configured grading, IsCompleted takes the value
 * of the DisableHints setting at that moment. Other gradings leave it unchanged.
 */
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteLevelXWithoutHelpsAchievement : OnGameCompletedAchievementBase
    {
        private readonly Grading _grading;

        public CompleteLevelXWithoutHelpsAchievement(Grading grading)
            : base(grading)
        {
            _grading = grading;
        }

        protected override void GameCompleted()
        {
            if (Metrics.CurrentGameMetrics.PlaysPerGrading.ContainsKey(_grading.ToString()))
            {
                IsCompleted = Metrics.PlayData.Settings.DisableHints;
            }
        }
    }
}
