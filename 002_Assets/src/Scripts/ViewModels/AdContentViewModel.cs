/*
 * Keeps the record of ad-unlocked content in step with storage: Load reads it or starts a new one,
 * and each check updates the record and saves it at once. Load must run before any check, since
 * both dereference AdUnlockables.
 */
using System.Linq;
using Assets.Scripts.Ads;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Storage;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;

namespace Assets.Scripts.ViewModels
{
    public class AdContentViewModel
    {
        private readonly AdUnlockableContentStorage _storage;
        private IAdService _adService;

        public AdContentViewModel(AdUnlockableContentStorage storage, IAdService adservice)
        {
            _storage = storage;
            _adService = adservice;

        }

        public AdUnlockableContent AdUnlockables { get; private set; }

        public void Load()
        {
            // A missing stored record falls back to a new one, so later checks never see null
            // here.
            AdUnlockables = _storage.Load() ?? new AdUnlockableContent();
        }

        public void CheckForTheme(Theme theme)
        {
            // The last theme is recorded and saved even when that theme was already unlocked.
            AdUnlockables.LastTheme = theme.Id;
           
            if (AdUnlockables.UnlockedThemes.Contains(theme.Id))
            {
                _storage.Save(AdUnlockables);
                return;
            }

            // A theme is added only once, as the early return above skips known ids.
            AdUnlockables.UnlockedThemes.Add(theme.Id);

            ShowAndSave();
        }
        /// <summary>
        /// Writes the whole record back to storage.
        /// </summary>
        private void ShowAndSave()
        {
            _storage.Save(AdUnlockables);
        }

        public void CheckGrading(Grading g)
        {
            // Sets Diabolic whatever grading is passed, then saves.
            AdUnlockables.Diabolic = true;
            ShowAndSave();
        }
    }
}
