/*
 * Progress version of the remote-game base. GameCompleted returns a float that is handed to
 * ConfigureForProgress, tied to the "RemoteGamesCompleted" name on Metrics.
 */
using Assets.Scripts.Slam.Data;
using Assets.BrareNia.Slam.Milestones;

namespace Assets.Scripts.Slam.Achievements
{
    public abstract class OnRemoteGameCompletedAchievementWithProgressBase : AchievementBase
	{
        protected abstract float GameCompleted();

        protected OnRemoteGameCompletedAchievementWithProgressBase(params object[] ids)
            : base(ids)
            
        {
        }

        public override void  SetupMilestone()
		{
            ConfigureForProgress(Metrics, (_, __) => GameCompleted(), "RemoteGamesCompleted");
		}
	}
}
