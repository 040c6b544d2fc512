/*
 * Completes once the database's share count reaches the required number, reacting to Shares
 * property changes and reporting the share count as progress.
 */
using System.ComponentModel;
using Assets.BrareNia.Slam.Milestones;

namespace Assets.Scripts.Slam.Achievements
{
    public class ShareAGameAchievement : AchievementBase
    {
        private readonly int _shareCount;

        public ShareAGameAchievement(int shareCount) : base(shareCount)
        {
            _shareCount = shareCount;
        }

        public override void SetupMilestone()
        {
            ConfigureForProgress(Metrics, GameCompleted, "Shares"); 
        }

        protected float GameCompleted(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            // Logger counts a share at most once per game instance in a row, so resharing the same
            // game doesn't advance this.
            IsCompleted = Metrics.Shares >= _shareCount;
            return Metrics.Shares;
        }
    }
}
