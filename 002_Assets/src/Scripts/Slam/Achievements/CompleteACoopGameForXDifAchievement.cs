/*
 * Completes when the current game metrics record a finished remote game at the configured grading.
 * It only ever sets IsCompleted to true.
 */
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteACoopGameForXDifAchievement : OnRemoteGameCompletedAchievementBase
    {
        private readonly Grading _grading;

        public CompleteACoopGameForXDifAchievement(Grading grading)
            : base(grading)
        {
            _grading = grading;
        }

        protected override void GameCompleted()
        {
            if (Metrics.CurrentGameMetrics.HasCompletedRemoteWithDifficulty(_grading))
                IsCompleted = true;
        }
    }
}
