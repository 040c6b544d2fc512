using System;
using System.Collections.Generic;
using Assets.BrareNia.ComponentModel;
using Assets.BrareNia.Slam.PlayerPlayAnalyser;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// What the game keeps of the player between runs: settings, the game in progress, daily challenge, unlocks.
    /// </summary>
    public class PlayerData : ObservableObject
    {
        private bool _superZenkaiAcquired;

        public PlayerData()
        {
            Settings = new PlayerSettings();
            KeyBindings = new PlayerKeyBindings();
            Achievements = new List<string>();
            PlayManager = new PlayerPlayManager();
        }

        public PlayerSettings Settings { get; set; }

        public PlayerKeyBindings KeyBindings { get; set; }

        public string Theme { get; set; }

        public SudokuGame CurrentGame { get; set; }

        /// <summary>
        /// Ids of the completed achievements.
        /// </summary>
        public List<string> Achievements { get; set; }

        public PlayerPlayManager PlayManager { get; set; }

        public DateTime? LastDailyChallengeDate { get; set; }

        public float LastDailyChallengeTime { get; set; }

        public Grading LastDailyChallengeGrading { get; set; }

        public string LastMatchId { get; set; }

        public string LastMatchKey { get; set; }

        public bool RateClicked { get; set; }

        /// <summary>
        /// The full version is bought; only a paid purchase sets it.
        /// </summary>
        public bool SuperZenkaiAcquired
        {
            get { return _superZenkaiAcquired; }
            set { Set(ref _superZenkaiAcquired, value, "SuperZenkaiAcquired"); }
        }

        public bool ZenkaiPopup { get; set; }

        public bool AdsPopup { get; set; }
    }
}
