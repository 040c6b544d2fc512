/*
 * Works like the game-completion base, except that GameCompleted returns a float.
 * ConfigureForProgress receives that float as progress, tied to the "GamesCompleted" name on
 * Metrics.
 */
using Assets.Scripts.Slam.Data;
using Assets.BrareNia.Slam.Milestones;

namespace Assets.Scripts.Slam.Achievements
{
    public abstract class OnGameCompletedAchievementWithProgressBase : AchievementBase
	{
        protected abstract float GameCompleted();

        protected OnGameCompletedAchievementWithProgressBase(params object[] ids)
            : base(ids)
            
        {
        }

        public override void  SetupMilestone()
		{
            ConfigureForProgress(Metrics, (_, __) => GameCompleted(), "GamesCompleted");
		}
	}
}
