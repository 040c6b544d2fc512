/*
 * Applies player settings: language, theme, emblem, fullscreen and background volume, storing each
 * in PlayerData.Settings. The constructor maps the saved locale to one of the ten supported
 * languages, using English when the locale is empty, and applies the saved volume at once.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Resources.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using UnityEngine;

namespace Assets.Scripts.ViewModels
{
    public class SettingsViewModel
    {
        public List<Language> SupportedLanguages = new List<Language>
        {
            Languages.English, Languages.Spanish, Languages.Portuguese, Languages.French, Languages.Polish,
            Languages.Slaski, Languages.Japanese, Languages.Chinese, Languages.Czech, Languages.Russian
        };

        private readonly ThemeService _themeService;

        private readonly PlayerController _playerController;

        public SettingsViewModel(ThemeService themeService, PlayerController playerController)
        {
            _themeService = themeService;
            _playerController = playerController;
            var currLang = playerController.PlayerData.Settings.CurrLanguageLocale;
            if (string.IsNullOrEmpty(currLang))
            {
                currLang = Languages.English.Locale;
            }

            // A saved locale missing from the list leaves CurrentLanguage null. NextLanguage then
            // gets index -1 from IndexOf, and (-1 + 1) % 10 selects English.
            CurrentLanguage = SupportedLanguages.FirstOrDefault(l => l.Locale == currLang);

            ChangeBgSound(playerController.PlayerData.Settings.BgMusicVolume);
        }

        public Language CurrentLanguage { get; private set; }

        public void UpdateTheme(Theme theme)
        {
            _playerController.SetTheme(theme);
        }

        public void SetEmblem(SudokuEmblemsType emblem)
        {
            _playerController.PlayerData.Settings.Emblem = emblem;
            Log.Instance.SetEmblem(emblem);
        }

        public void NextLanguage()
        {
            var index = SupportedLanguages.IndexOf(CurrentLanguage);
            // Wraps around, so Russian at index 9 goes back to English at index 0.
            index = (index + 1) % SupportedLanguages.Count;
            CurrentLanguage = SupportedLanguages[index];
            _playerController.PlayerData.Settings.CurrLanguageLocale = CurrentLanguage.Locale;
            _playerController.UpdateCurrentLanguage();
        }

        public void SetFullscreen(bool value)
        {
            SetFullScreenInternal(value, false);
        }

        private void SetFullScreenInternal(bool value, bool launching)
        {
            _playerController.PlayerData.Settings.IsFullscreen = value;
            // When launching in windowed mode, only the flag is stored and the screen is left as
            // it is.
            if (launching && !value)
            {
                return;
            }

            Screen.fullScreen = value;
            var uResolution = Screen.currentResolution;

            // Fullscreen uses the current resolution and windowed mode halves it, so 1920x1080
            // becomes 960x540 at the same refresh rate.
            var div = 2;
            if (value)
            {
                div = 1;
            }

            Screen.SetResolution(uResolution.width / div, uResolution.height / div, value, uResolution.refreshRate);
        }

        public void ChangeBgSound(float volume)
        {
            _playerController.PlayerData.Settings.BgMusicVolume = volume;
            AudioService.Instance.BgSource.volume = volume;
            // A volume of 0 also switches the BackgroundMusic flag off, and any positive volume
            // switches it on.
            _playerController.PlayerData.Settings.BackgroundMusic = volume > 0;
        }
    }
}
