/*
 * Completes when the Total of the overall remote-plays counter reaches the count given to the
 * constructor, returning that total as progress on each counter change.
 */
using System.ComponentModel;
using Assets.BrareNia.Slam.Milestones;

namespace Assets.Scripts.Slam.Achievements
{
    public class PlayXCoopGamesAchievement : AchievementBase
    {
        private readonly int _count;

        public PlayXCoopGamesAchievement(int count) : base(count)
        {
            _count = count;
        }

        public override void SetupMilestone()
        {
            ConfigureForProgress(Metrics.OverallGameMetrics.RemotePlaysPerGrading, OnNewRemoteGame);    
        }

        private float OnNewRemoteGame(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            var value = Metrics.OverallGameMetrics.RemotePlaysPerGrading.Total;
            // Recomputed on every change, so the flag follows the current total; e.g. count 5 with
            // a total of 5 completes.
            IsCompleted = value >= _count;
            return value;
        }
    }
}
