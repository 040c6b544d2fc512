/*
 * After each finished remote game, sets IsCompleted to whether that game was a daily challenge.
 */
namespace Assets.Scripts.Slam.Achievements
{
    public class CompleteARemoteDailyChallengeAchievement : OnRemoteGameCompletedAchievementBase
    {
        public CompleteARemoteDailyChallengeAchievement()
        {
        }

        protected override void GameCompleted()
        {
            IsCompleted = Metrics.CurrentRemoteGame.IsDaily;
        }
    }
}
