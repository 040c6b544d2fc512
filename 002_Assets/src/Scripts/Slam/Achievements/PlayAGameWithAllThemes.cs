/*
 * Watches ThemesUsedInGames and completes once the count of its distinct keys reaches
 * MetricsDatabase.TotalThemes, which ThemeService.Awake sets. The count is returned as progress.
 */
using System.ComponentModel;
using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public class PlayAGameWithAllThemes : AchievementBase
    {
        public PlayAGameWithAllThemes()
        {
        }

        public override void  SetupMilestone()
        {
            ConfigureForProgress(Metrics.ThemesUsedInGames, OnThemeUsed);
        }

        private float OnThemeUsed(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            var count = Metrics.ThemesUsedInGames.Keys.Count;

            // The zero check prevents completion before TotalThemes is set; without it, 0 >= 0
            // would succeed even with an empty collection.
            IsCompleted = MetricsDatabase.TotalThemes != 0 &&
                count >= MetricsDatabase.TotalThemes;

            return count;
        }
    }
}
