/*
 * Registers for game completions through its base class with no parameters, so nothing is appended
 * to its Id.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteAGameWithDifThemesAchievement : OnGameCompletedAchievementBase
    {
        public CompleteAGameWithDifThemesAchievement()
        {
        }

        protected override void GameCompleted()
        {
            
        }
    }
}
