/*
 * Owns the player's PlayerData. Load reads it from storage, or creates a new one, then applies the
 * saved theme and language and schedules the daily-challenge notification. Save records the play
 * session and writes the data back. PlayerData stays null until the first Load, and every other
 * member except PlayerAlreadyPlayDailyChallenge dereferences it.
 */
using System;
using System.Linq;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Resources.Data;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Storage;

namespace Assets.Scripts.Controllers
{


    public class PlayerController
    {
        private readonly PlayerDataStorage _storage;
        private readonly ThemeService _themeService;
        private readonly BackgroundNotificationController _controller;
        private readonly AnalyticsService _analyticsService;
        /// <summary>
        /// Start of the current play session. Every Load resets it, resumes included, and Save
        /// reports the span from here to now.
        /// </summary>
        private DateTime _startTime;

        public PlayerController(PlayerDataStorage storage, ThemeService themeService, BackgroundNotificationController controller, AnalyticsService analyticsService)
        {
            _storage = storage;
            _themeService = themeService;
            _controller = controller;
            _analyticsService = analyticsService;
        }

        public PlayerData PlayerData { get; private set; }

        /// <summary>
        /// When resuming from pause, the stored data is not reloaded; only the session start is
        /// reset and the notification rescheduled.
        /// </summary>
        public void Load(bool fromPaused = false)
        {
            if (!fromPaused)
            {
                var loaded = _storage.Load();
                // A null result from storage means nothing was saved, so defaults are used.
                PlayerData = loaded != null ? loaded : new PlayerData();
                _themeService.SetTheme(PlayerData.Theme);
                UpdateCurrentLanguage();
            }

            _startTime = DateTime.Now;
            if (PlayerData.Settings.CanSendBackgroundNotifications)
                _controller.NotifyUserOfDailyChallengeAt(PlayerData.PlayManager.GetNextNotificationDateConsideringWeekend());
        }

        public void SetTheme(Theme t)
        {
            PlayerData.Theme = t.Id;
            _themeService.SetTheme(t);
        }

        public void SetDailyChallengeDate(SudokuGame game)
        {
            // Stores today's local midnight converted to UTC. PlayerAlreadyPlayDailyChallenge
            // builds the same value, so they match only on the same local calendar day.
            PlayerData.LastDailyChallengeDate = DateTime.Today.ToUniversalTime();
            PlayerData.LastDailyChallengeTime = game.Time;
            PlayerData.LastDailyChallengeGrading = game.Puzzle.Difficulty;
        }

        /// <summary>
        /// Returns false when no data is loaded or no challenge has been recorded.
        /// </summary>
        public bool PlayerAlreadyPlayDailyChallenge()
        {
            if (PlayerData != null)
            {
                if (PlayerData.LastDailyChallengeDate.HasValue)
                {
                    if (PlayerData.LastDailyChallengeDate.Equals(DateTime.Today.ToUniversalTime()))
                        return true;
                }
            }


            return false;
        }

        public void Save()
        {
            // Runs before the write, so whatever ReportGame records on PlayManager is saved as
            // well.
            PlayerData.PlayManager.ReportGame(_startTime, DateTime.Now);
            _storage.Save(PlayerData);
        }


        /// <summary>
        /// An empty saved locale is derived from the system language, and any language without a
        /// case falls through default to English. The derived locale is not written back to
        /// settings, so it is worked out again on each call.
        /// </summary>
        public void UpdateCurrentLanguage()
        {

            var curr = PlayerData.Settings.CurrLanguageLocale;
            if (string.IsNullOrEmpty(curr))
            {
                switch (UnityEngine.Application.systemLanguage)
                {
                    default:
                    case UnityEngine.SystemLanguage.English:
                        curr = Languages.English.Locale;
                        break;
                    case UnityEngine.SystemLanguage.Portuguese:
                        curr = Languages.Portuguese.Locale;
                        break;
                    case UnityEngine.SystemLanguage.Spanish:
                        curr = Languages.Spanish.Locale;
                        break;
                    case UnityEngine.SystemLanguage.Japanese:
                        curr = Languages.Japanese.Locale;
                        break;
                    case UnityEngine.SystemLanguage.French:
                        curr = Languages.French.Locale;
                        break;
                    case UnityEngine.SystemLanguage.Polish:
                        curr = Languages.Polish.Locale;
                        break;
                    case UnityEngine.SystemLanguage.Chinese:
                    case UnityEngine.SystemLanguage.ChineseSimplified:
                    case UnityEngine.SystemLanguage.ChineseTraditional:
                        curr = Languages.Chinese.Locale;
                        break;
                    case UnityEngine.SystemLanguage.Czech:
                        curr = Languages.Czech.Locale;
                        break;
                }
            }

            Language language = Languages.KnownLanguages.FirstOrDefault(l => l.Locale == curr);
            // A saved locale that is not among KnownLanguages also falls back to English.
            language = language ?? Languages.English;
            ResourceManager.Instance.SetCurrentLanguage(language);
            _analyticsService.ReportLanguage(language.Locale);
        }
    }
}
