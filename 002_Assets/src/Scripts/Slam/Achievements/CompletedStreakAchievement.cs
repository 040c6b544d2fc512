/*
 * After each completed game, compares the current completion streak with the threshold. With 3, it
 * completes once the streak reaches 3.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompletedStreakAchievement : OnGameCompletedAchievementBase
    {
        private readonly int _streak;

        public CompletedStreakAchievement(int streak)
            : base(streak)
        {
            _streak = streak;
        }

        protected override void GameCompleted()
        {
            IsCompleted = Metrics.CurrentGameCompletedStreak >= _streak;
        }
    }
}
