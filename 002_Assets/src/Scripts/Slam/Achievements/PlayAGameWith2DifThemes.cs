/*
 * Watches the ThemesUsedInGames collection and counts its distinct keys on each change. A count of
 * two or more completes the achievement, and the count is returned as progress.
 */
using System.ComponentModel;
using Assets.BrareNia.Slam.Milestones;

namespace Assets.Scripts.Slam.Achievements
{
    public class PlayAGameWith2DifThemes : AchievementBase
    {
        public PlayAGameWith2DifThemes()
        {
        }

        public override void SetupMilestone()
        {
            ConfigureForProgress(Metrics.ThemesUsedInGames, OnThemeUsed);
        }

        private float OnThemeUsed(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            var count = Metrics.ThemesUsedInGames.Keys.Count;

            IsCompleted = count >= 2;

            return count;
        }
    }
}
