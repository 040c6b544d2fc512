/*
 * Base class for achievements checked after each completed game. SetupMilestone passes Metrics and
 * the name "GamesCompleted" to Configure, with a handler that ignores its arguments and calls
 * GameCompleted.
 */
using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public abstract class OnGameCompletedAchievementBase : AchievementBase
	{
        protected abstract void GameCompleted();

        protected OnGameCompletedAchievementBase(params object[] ids)
            : base(ids)
            
        {
        }

        public override void  SetupMilestone()
		{
            Configure(Metrics, (_, __) => GameCompleted(), "GamesCompleted");
		}
	}
}
