/*
 * After each completed game, checks Hints when the type is SudokuHelpType.Hint and LastValidBoard
 * for any other type. A value above zero completes it, and the type also becomes part of the Id.
 */
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteAGameUsingHelpTypeAchievement : OnGameCompletedAchievementBase
    {
        private readonly SudokuHelpType _type;

        public CompleteAGameUsingHelpTypeAchievement(SudokuHelpType type)
            : base(type)
        {
            _type = type;
        }

        protected override void GameCompleted()
        {
            var game = Metrics.CurrentGameMetrics;
            var value = _type == SudokuHelpType.Hint ? game.Hints : game.LastValidBoard;

            if (value > 0)
                IsCompleted = true;
        }
    }
}
