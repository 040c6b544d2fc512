/*
 * Builds the fixed list of achievements, marks the ones the player already earned and hooks the
 * rest to the metrics database so they can detect their own completion. When an achievement's
 * IsCompleted changes, this class records its id, unhooks it and reports it to the game services
 * and to analytics. Completions reported by the game services are routed through the same path by
 * setting IsCompleted. Load must run before any completion event is handled, because Achievements
 * and _completedAchievements are only assigned there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.BrareNia.ComponentModel;
using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Model.Notifications;
using Assets.Scripts.Services;
using Assets.Scripts.Services.GameServices;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Achievements;
using Assets.Scripts.Slam.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Controllers
{
    public class AchievementController
    {
        private readonly PlayerController _playerController;
        private readonly MetricsController _metricsController;
        private readonly IGameServices _gameServices;
        private readonly AnalyticsService _analyticsService;

        public List<IAchievement> Achievements { get; private set; }

        /// <summary>
        /// Same list instance as PlayerData.Achievements, so ids added here go straight into the
        /// player's saved data.
        /// </summary>
        private List<string> _completedAchievements;

        public AchievementController(PlayerController playerController, MetricsController metricsController, IGameServices gameServices, AnalyticsService analyticsService)
        {
            _playerController = playerController;
            _metricsController = metricsController;
            _gameServices = gameServices;
            _analyticsService = analyticsService;

            // Subscribed at construction, but the handler reads state that Load sets up.
            gameServices.AchievementCompleted += GameServices_AchievementCompleted;
        }

        public void Load()
        {
            CreateAchievements();
            // The game services get the same list reference, not a copy.
            _gameServices.AchievementList = Achievements;

            _completedAchievements = _playerController.PlayerData.Achievements;
            // Stored ids that match no achievement in the current list are skipped.
            foreach (var id in _completedAchievements)
            {
                var firstOrDefault = Achievements.FirstOrDefault(a => a.Id == id);
                if (firstOrDefault != null) firstOrDefault.IsCompleted = true;
            }

            // Only unfinished achievements listen to metrics; those already completed are never
            // attached or subscribed.
            foreach (var a in Achievements.Where(a => !a.IsCompleted))
            {
                a.PropertyChanged += Ach_PropertyChanged;
                a.Attach(_metricsController.Metrics);
            }

            if (_playerController.PlayerData.Settings.CanAutoLoginToGameServices)
            {
                // Each failed login adds one to AutoLoginFails; when the count reaches 3 (for
                // example 2 earlier fails plus this one) auto-login is turned off. A success turns
                // it back on and resets the count to 0.
                _gameServices.Login(delegate(bool success)
                {
                    var settings = _playerController.PlayerData.Settings;
                    if (!success)
                    {
                        settings.AutoLoginFails++;
                    }
                    if (settings.AutoLoginFails >= 3)
                    {
                        settings.CanAutoLoginToGameServices = false;
                    }
                    if (success)
                    {
                        settings.CanAutoLoginToGameServices = true;
                        settings.AutoLoginFails = 0;
                    }
                });
                // Runs right after Login is called, not inside its callback, so it does not wait
                // for the login result.
                _gameServices.ReportCompletedAchievements(_completedAchievements);
            }
        }

        private void Ach_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts to any change of IsCompleted without checking the new value.
            if (("IsCompleted" == e.PropertyName))
            {
                var ach = sender as IAchievement;
                if (ach == null) return;
                CleanupAchievement(ach);
                _analyticsService.ReportAchievement(ach.Id);
            }
        }

        private void CleanupAchievement(IAchievement ach)
        {
            // Unsubscribes before detaching so a detached achievement cannot trigger this cleanup
            // a second time.
            _completedAchievements.Add(ach.Id);
            ach.PropertyChanged -= Ach_PropertyChanged;
            ach.Detach();
            _gameServices.ReportAchievement(ach);
        }

        private void GameServices_AchievementCompleted(string achId)
        {
            // Ids already recorded are ignored so an achievement is not completed twice.
            if (_completedAchievements.Contains(achId)) return;

            var firstOrDefault = Achievements.FirstOrDefault(a => a.Id == achId);
            if (firstOrDefault == null) return;
            // If the achievement is still subscribed, this assignment raises PropertyChanged,
            // which records, unhooks and reports it through Ach_PropertyChanged.
            firstOrDefault.IsCompleted = true;
        }

        /// <summary>
        /// Replaces the list on every call. It holds three achievements for each Grading value plus
        /// 39 fixed ones, added in a set order.
        /// </summary>
        private void CreateAchievements()
        {
            Achievements = new List<IAchievement>();
            // Very Easy, Easy, Moderate, Hard, Expert, Diabolical
            foreach (var g in (Grading[])Enum.GetValues(typeof(Grading)))
            {
                // Each difficulty gets a play-10-games goal, a no-help completion and a co-op
                // completion.
                Achievements.Add(new PlayXOfGradingAchievement(g, 10));
                Achievements.Add(new CompleteLevelXWithoutHelpsAchievement(g));
                Achievements.Add(new CompleteACoopGameForXDifAchievement(g));
            }

            // complete X Game Using Hint
            Achievements.Add(new CompleteAGameUsingHelpTypeAchievement(SudokuHelpType.Hint));
            // complete X Game Revert 
            Achievements.Add(new CompleteAGameUsingHelpTypeAchievement(SudokuHelpType.LastValidBoard));

            // Complete a game without annotations
            Achievements.Add(new CompleteAGameWithoutAnnotationsAchievement());

            // games completed
            var completedGameCounts = new[] { 1, 5, 10, 20, 50 };
            // One count achievement per threshold: 1, 5, 10, 20 and 50 completed games.
            foreach (var n in completedGameCounts)
            {
                Achievements.Add(new CompleteGameCountAchievement(n));
            }

            // complete a game very easy in under 5
            Achievements.Add(new CompletedAGameUnderXTimeOfGradingAchievement(5, Grading.VeryEasy));
            // complete a game easy in under 7
            Achievements.Add(new CompletedAGameUnderXTimeOfGradingAchievement(7, Grading.Easy));
            // complete a game med in under 10
            Achievements.Add(new CompletedAGameUnderXTimeOfGradingAchievement(10, Grading.Moderate));
            // complete a game hard in under 15
            Achievements.Add(new CompletedAGameUnderXTimeOfGradingAchievement(15, Grading.Hard));
            // complete a game Expert in under 20
            Achievements.Add(new CompletedAGameUnderXTimeOfGradingAchievement(20, Grading.Expert));
            // complete a game Diabolical in under 30
            Achievements.Add(new CompletedAGameUnderXTimeOfGradingAchievement(30, Grading.Diabolic));

            // Complete X daily sudoku's in a row
            var daysList = new[] { 3, 5, 10, 20 };
            // Daily-challenge streaks of 3, 5, 10 and 20 days.
            foreach (var d in daysList)
            {
                Achievements.Add(new CompletedStreakAchievement(d));
            }
            //complete a Daily
            Achievements.Add(new CompleteADailyChallenge(1));

            // Play a game with 2 dif themes
            Achievements.Add(new PlayAGameWith2DifThemes());
            // Play with every theme
            Achievements.Add(new PlayAGameWithAllThemes());

            // Play with every emblem
            Achievements.Add(new PlayAGameWithEveryEmblem());

            // Complete a game with a different emblem
            Achievements.Add(new CompleteAGameWithADifEmblem());

            // sharesGame
            var sgList = new[] { 1, 5, 10, 15, 20 };
            // Sharing goals at 1, 5, 10, 15 and 20 shares.
            foreach (var d in sgList)
            {
                Achievements.Add(new ShareAGameAchievement(d));
            }


            var minList = new[] { 30, 60, 120 };
            // One achievement each for a game completed after 30, 60 and 120 minutes.
            foreach (var min in minList)
            {
                Achievements.Add(new CompletedAGameAfterXMinutes(min));
            }
            Achievements.Add(new RemoteGameTypeAchievement(SudokuRemoteGameType.GoCoop));
            Achievements.Add(new RemoteGameTypeAchievement(SudokuRemoteGameType.JoinedToHelp));
            Achievements.Add(new CompleteARemoteDailyChallengeAchievement());
            var coopCount = new[] { 1, 5, 10, 20, 50 };
            // Co-op play counts of 1, 5, 10, 20 and 50.
            foreach (var c in coopCount)
            {
                Achievements.Add(new PlayXCoopGamesAchievement(c));
            }
        }
    }
}
