/*
 * After each completed game, sets IsCompleted to whether that game recorded zero annotations. The
 * value is reassigned every time.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteAGameWithoutAnnotationsAchievement : OnGameCompletedAchievementBase
    {
        public CompleteAGameWithoutAnnotationsAchievement()
        {
        }

        protected override void GameCompleted()
        {
            IsCompleted = Metrics.CurrentGameMetrics.Annotations == 0;
        }
    }
}
