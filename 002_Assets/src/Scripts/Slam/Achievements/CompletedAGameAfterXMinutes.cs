/*
 * The time is given in minutes and stored in seconds. With 30, the game's puzzle time must exceed
 * 1800 seconds.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompletedAGameAfterXMinutes : OnGameCompletedAchievementBase
    {
        private readonly float _time;

        public CompletedAGameAfterXMinutes(float time)
            : base(time)
        {
            _time = time * 60;
        }

        protected override void GameCompleted()
        {
            IsCompleted = Metrics.CurrentGameMetrics.TotalTimeInPuzzles > _time;
        }
    }
}
