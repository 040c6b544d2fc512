using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Achievements
{
    /// <summary>
    /// An achievement: a milestone that follows the game's metrics.
    /// </summary>
    public interface IAchievement : IGenericGameMilestone<MetricsDatabase>
    {
    }
}
