/*
 * Completes once games have been played with as many distinct emblems as SudokuEmblemsType has
 * values. On each change of the emblem counter, progress is the number of distinct emblem keys
 * recorded.
 */
using System;
using System.ComponentModel;
using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Model;

namespace Assets.Scripts.Slam.Achievements
{
    class PlayAGameWithEveryEmblem : AchievementBase
    {
        private int _emblems;
        public PlayAGameWithEveryEmblem() : base()
        {
        }

        public override void SetupMilestone()
        {
            // Counted at setup, so the goal follows the enum's size.
            _emblems = Enum.GetValues(typeof(SudokuEmblemsType)).Length;
            ConfigureForProgress(Metrics.EmblemsUsedInGames, OnEmblemsChanged);
        }

        private float OnEmblemsChanged(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            var emblems = Metrics.EmblemsUsedInGames.Keys.Count;
            IsCompleted = emblems >= _emblems;
            return emblems;
        }
    }
}
