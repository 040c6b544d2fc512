/*
 * The constructor value is multiplied by 60 before the comparison, so 10 requires a puzzle time
 * under 600 seconds at the configured grading. The Id uses the value truncated to an int, so 7.5
 * appears as 7.
 */
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public class CompletedAGameUnderXTimeOfGradingAchievement : OnGameCompletedAchievementBase
    {
        private readonly Grading _grading;
        private readonly float _seconds;

        public CompletedAGameUnderXTimeOfGradingAchievement(float seconds, Grading grading)
            : base((int)seconds, grading)
        {
            _grading = grading;
            _seconds = seconds * 60;
        }

        protected override void GameCompleted()
        {
            if (Metrics.CurrentGameMetrics.HasCompletedWithDifficulty(_grading))
                IsCompleted = Metrics.CurrentGameMetrics.TotalTimeInPuzzles < _seconds;
        }
    }
}
