/*
 * Completes after a finished game played with any emblem other than Numbers. It never resets
 * IsCompleted.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteAGameWithADifEmblem : OnGameCompletedAchievementBase
    {
        public CompleteAGameWithADifEmblem()
        {
        }

        protected override void GameCompleted()
        {
            if (Metrics.CurrentEmblem != Model.SudokuEmblemsType.Numbers)
                IsCompleted = true;
        }
    }
}
