/*
 * After each completed game, compares the total number of completed daily challenges with the
 * threshold. With a count of 5, it completes on the fifth.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteADailyChallenge : OnGameCompletedAchievementBase
    {
        private readonly int _count;

        public CompleteADailyChallenge(int count)
            : base(count)
        {
            _count = count;
        }

        protected override void GameCompleted()
        {
            IsCompleted = Metrics.DailyChallengesCompleted >= _count;
        }
    }
}
