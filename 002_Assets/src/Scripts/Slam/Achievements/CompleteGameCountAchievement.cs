/*
 * After each completed game, compares the total number of games completed with the threshold. With
 * a count of 10, it completes on the tenth game.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteGameCountAchievement : OnGameCompletedAchievementBase
    {
        private readonly int _count;

        public CompleteGameCountAchievement(int count)
            : base(count)
        {
            _count = count;
        }

        protected override void GameCompleted()
        {
            IsCompleted = Metrics.GamesCompleted >= _count;
        }
    }
}
