/*
 * Plays the game's main jobs through the registered view models, controllers and pages: starting
 * and resuming games, moves, pencil marks, undo and redo, hints, the daily challenge, statistics,
 * achievements, settings, sharing, ads, purchases, leaderboards and reminders. Each test begins
 * with a new player from NewPlayerTest. Tests that check persistence call
 * PlayerLoop.ApplicationQuit and then Play.Start, so a fresh start reads back what was saved.
 * Helpers on Play choose empty cells and their right or wrong digits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Resources.Data;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game.Components;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.Storage;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using BrareNia.Ads;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Assets.Tests.Game
{
    /// <summary>
    /// The game's jobs, played through the registered view models and controllers as the screens call them.
    /// </summary>
    public class GameTests : NewPlayerTest
    {
        [Fact]
        public void StartLoadsNothingAtFirstRunAndASecondStartReadsBackWhatTheFirstSaved()
        {
            // At first run no game is cached, and this start counts as the first opening.
            Assert.Null(Play.Get<SudokuController>().CachedSudoku);
            Assert.Equal(1, Play.Get<MetricsController>().Metrics.Openings);

            var game = Play.Get<GameViewModel>();
            Assert.True(game.StartGame(Grading.VeryEasy));
            Play.Set(game, Play.Empty(game)[0], Play.Answer(game, Play.Empty(game)[0]));
            Play.Get<PlayerController>().PlayerData.Settings.ShowTimer = false;
            // Requesting an Easy puzzle sets generation going; SpinUntil waits up to 60 seconds
            // for the generated store to be written.
            Play.Get<SudokuGeneratorController>().GetSudokuPuzzle(Grading.Easy);
            Assert.True(SpinWait.SpinUntil(() => Play.Get<SudokuGeneratedStorage>().Load() != null, 60000));
            // The first Easy puzzle generated must be what the second start hands out.
            var generated = Play.Get<SudokuGeneratedStorage>().Load()[Grading.Easy].First.Value;
            // Quitting saves the game in progress, the changed setting and the metrics for the
            // next Start.
            PlayerLoop.ApplicationQuit();

            Play.Start();
            Assert.False(Play.Get<PlayerController>().PlayerData.Settings.ShowTimer);
            Assert.Equal(2, Play.Get<MetricsController>().Metrics.Openings);
            var saved = Play.Get<SudokuController>().CachedSudoku;
            Assert.Equal(game.CurrentGame.Puzzle.PrettyBoardString, saved.Puzzle.PrettyBoardString);
            // One move was played, and the saved game keeps exactly that move.
            Assert.Single(saved.Moves);
            Assert.Equal(generated.PrettyBoardString, Play.Get<SudokuGeneratorController>().GetSudokuPuzzle(Grading.Easy).PrettyBoardString);
        }

        [Fact]
        public void NewGameHasTheGradingAndItsGivensFixed()
        {
            var game = Play.Get<GameViewModel>();
            Assert.True(game.StartGame(Grading.Hard));

            Assert.Equal(Grading.Hard, game.CurrentGame.Puzzle.Difficulty);
            var given = game.CurrentGame.Board.Cast<SudokuCell>().First(c => !c.IsEmpty);
            Assert.True(given.IsPartOfPuzzle);
            var value = given.Value;
            // value % 9 + 1 always gives a different digit from 1 to 9: 9 becomes 1 and 4 becomes
            // 5. The given cell must keep its value.
            Play.Set(game, given, value % 9 + 1);
            Assert.Equal(value, given.Value);
            // After the refused move on a given, NumberOfPlays still equals the number of empty
            // cells.
            Assert.Equal(Play.Empty(game).Length, game.CurrentGame.NumberOfPlays);
        }

        [Fact]
        public void PlayCountsMistakesAndTheLastRightDigitEndsTheGame()
        {
            var game = Play.Get<GameViewModel>();
            var ended = 0;
            game.GameEnd += (s, e) => ended++;
            game.StartGame(Grading.VeryEasy);
            var cells = Play.Empty(game);

            Play.Set(game, cells[0], Play.Wrong(game, cells[0]));
            Assert.Equal(1, game.CurrentGame.NumberOfMistakes);
            Assert.True(cells[0].HasError);
            // ClearCell takes no cell, so it clears cells[0], the cell the last Play.Set left
            // selected, and its mistake leaves the count.
            game.ClearCell();
            Assert.True(cells[0].IsEmpty);
            Assert.False(cells[0].HasError);
            Assert.Equal(0, game.CurrentGame.NumberOfMistakes);

            Play.Solve(game);

            Assert.Equal(1, ended);
            Assert.False(game.GameOngoing);
            var metrics = Play.Get<MetricsController>().Metrics;
            Assert.Equal(1, metrics.GamesCompleted);
            Assert.True(metrics.GradingTimes[Grading.VeryEasy].BestTime >= cells.Length);
            // The finished game is no longer cached.
            Assert.Null(Play.Get<SudokuController>().CachedSudoku);
        }

        [Fact]
        public void PencilTogglesAnnotationsAndAPlacedDigitClearsThemAround()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cell = Play.Empty(game)[0];
            var digit = Play.Answer(game, cell);
            var neighbour = Play.Empty(game).First(c => c != cell && (c.Row == cell.Row || c.Column == cell.Column));
            // apart lies in a different band of boxes both across and down, so it shares no row,
            // column or box with cell.
            var apart = Play.Empty(game).First(c => c.Row / 3 != cell.Row / 3 && c.Column / 3 != cell.Column / 3);

            game.PencilEnabled = true;
            Play.Set(game, cell, 3);
            Play.Set(game, cell, 5);
            Play.Set(game, cell, 3);
            // Pencil marks toggle, so 3, 5, 3 leaves only 5; the assert shows 5 stored as 1 << 4,
            // that is 16, bit digit-1.
            Assert.Equal(1 << 4, cell.Annotations);
            Assert.True(cell.IsEmpty);
            // With the pencil on, these calls mark the digit instead of placing it.
            Play.Set(game, neighbour, digit);
            Play.Set(game, apart, digit);
            Assert.True(neighbour.HasAnnotation(digit));

            game.PencilEnabled = false;
            // Placing the digit with AutoDeleteAnnotations on clears the cell's own marks and the
            // digit from neighbour, which shares a row or column, but not from apart.
            Play.Set(game, cell, digit);
            Assert.True(game.Settings.AutoDeleteAnnotations);
            Assert.Equal(0, cell.Annotations);
            Assert.False(neighbour.HasAnnotation(digit));
            Assert.True(apart.HasAnnotation(digit));
        }

        [Fact]
        public void ThePencilKeyTurnsThePencilToggleOnSoOneClickTurnsItOff()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            // Finds the Toggle on the PencilToogle component in the game page.
            var pencil = Play.Get<PageNavigationService>().GetPage<GamePage>().GetComponentInChildren<PencilToogle>().GetComponent<Toggle>();

            // The P key takes effect on the next frame and turns pencil mode on and the page's
            // toggle with it, so one flip of the toggle turns the mode off again.
            Input.PressKey(KeyCode.P);
            PlayerLoop.Frame();
            Assert.True(game.PencilEnabled);
            Assert.True(pencil.isOn);

            pencil.isOn = !pencil.isOn;
            Assert.False(game.PencilEnabled);
        }

        [Fact]
        public void UndoAndRedoWalkTheMoves()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cells = Play.Empty(game);
            Play.Set(game, cells[0], Play.Answer(game, cells[0]));
            Play.Set(game, cells[1], Play.Answer(game, cells[1]));
            Assert.True(game.CanGoBack);
            Assert.False(game.CanGoForward);

            // Undo empties cells in reverse order. After one redo, both directions are open.
            game.ApplyPrevState();
            Assert.True(cells[1].IsEmpty);
            game.ApplyPrevState();
            Assert.True(cells[0].IsEmpty);
            Assert.False(game.CanGoBack);
            Assert.True(game.CanGoForward);

            game.ApplyNextState();
            Assert.Equal(Play.Answer(game, cells[0]), cells[0].Value);
            Assert.True(game.CanGoBack);
            Assert.True(game.CanGoForward);
        }
    
        [Fact]
        public void HintsFillTheSelectedCellAndAnAdGivesThreeMoreOnce()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cells = Play.Empty(game);
            Assert.Equal(3, game.HintCount);

            // Four hints are asked for with three available. The first three fill their cells as
            // givens with the right digit, and the fourth finds no hint left.
            for (var i = 0; i < 4; i++)
            {
                game.SelectedCell = cells[i];
                game.ShowHint();
            }

            Assert.All(cells.Take(3), c => Assert.True(c.IsPartOfPuzzle && c.Value == Play.Answer(game, c)));
            Assert.True(cells[3].IsEmpty);
            Assert.Equal(0, game.CurrentGame.Hints);
            Assert.True(game.CanUnlockMoreHints);
            // The ad gives back three hints only once, and CanUnlockMoreHints is false afterwards.
            game.UpdateHintAfterAd();
            Assert.Equal(3, game.HintCount);
            Assert.False(game.CanUnlockMoreHints);
        }

        [Fact]
        public void WithHintsDisabledTheHintButtonOffersNoAd()
        {
            // Set before StartGame, so the new game has no hints and the page's hint button and ad
            // object are both off.
            Play.Get<PlayerController>().PlayerData.Settings.DisableHints = true;
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);

            var hint = Play.Get<PageNavigationService>().GetPage<GamePage>().GetComponentInChildren<HintButton>();
            Assert.Equal(0, game.HintCount);
            Assert.False(hint.Button.interactable);
            Assert.False(hint.AdsObject.activeSelf);
        }

        [Fact]
        public void LastValidBoardClearAnnotationsRestartPauseAndResumeASavedGame()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cells = Play.Empty(game);
            Play.Set(game, cells[0], Play.Answer(game, cells[0]));
            Play.Set(game, cells[1], Play.Wrong(game, cells[1]));
            Play.Set(game, cells[2], Play.Answer(game, cells[2]));

            // The wrong digit in cells[1] is the first mistake still standing, so cells[1] and
            // cells[2] are emptied and cells[0] stays. The hint count is 2 afterwards, one less
            // than at the start.
            game.ProcessToLastValidBoard();
            Assert.Equal(Play.Answer(game, cells[0]), cells[0].Value);
            Assert.True(cells[1].IsEmpty && cells[2].IsEmpty);
            Assert.False(game.CurrentGame.HasMistakes);
            Assert.Equal(2, game.HintCount);

            game.PencilEnabled = true;
            Play.Set(game, cells[3], 4);
            game.PencilEnabled = false;
            game.ClearAnnotations();
            Assert.Equal(0, cells[3].Annotations);

            // Runs the player loop in each phase: while paused the time stays put, and after
            // resuming it grows by more than one.
            PlayerLoop.Run(2);
            game.PauseGame();
            var time = game.CurrentGame.Time;
            PlayerLoop.Run(2);
            Assert.True(game.GamePaused);
            Assert.Equal(time, game.CurrentGame.Time);
            game.ResumeGame();
            PlayerLoop.Run(2);
            Assert.True(game.CurrentGame.Time > time + 1);

            // Restart empties every played cell and clears the moves. A move made on the restarted
            // game is saved and read back by PlaySavedGame after a new start.
            game.RestartGame();
            Assert.True(Play.Empty(game).Length == cells.Length && game.CurrentGame.Moves.Count == 0);
            var cell = Play.Empty(game)[0];
            Play.Set(game, cell, Play.Answer(game, cell));
            game.SaveGame();
            PlayerLoop.ApplicationQuit();

            Play.Start();
            game = Play.Get<GameViewModel>();
            game.PlaySavedGame();
            Assert.True(game.GameOngoing);
            Assert.Equal(Play.Answer(game, cell), game.CurrentGame.Board[cell.Row, cell.Column].Value);
            Assert.Equal(cells.Length - 1, Play.Empty(game).Length);
        }

        [Fact]
        public void TheDailyChallengeIsTheSameForEveryoneAndOnceCompletedIsNotOfferedAgainThatDay()
        {
            var game = Play.Get<GameViewModel>();
            // The challenge is not marked as played at first run; StartDailyChallenge returns true
            // and flags the game as a daily challenge.
            Assert.False(game.PlayerAlreadyPlayChallenge());
            Assert.True(game.StartDailyChallenge());
            Assert.True(game.CurrentGame.IsDailyChallenge);
            var board = game.CurrentGame.Puzzle.PrettyBoardString;
            Play.Solve(game);
            Assert.True(game.PlayerAlreadyPlayChallenge());
            Assert.Equal(1, Play.Get<MetricsController>().Metrics.DailyChallengesCompleted);
            PlayerLoop.ApplicationQuit();

            Play.Start();
            Assert.True(Play.Get<GameViewModel>().PlayerAlreadyPlayChallenge());
            PlayerLoop.ApplicationQuit();

            // A different new player gets the same daily board that day.
            Play.NewPlayer();
            Play.Start();
            game = Play.Get<GameViewModel>();
            Assert.True(game.StartDailyChallenge());
            Assert.Equal(board, game.CurrentGame.Puzzle.PrettyBoardString);
        }

        [Fact]
        public void CompletingAGameMovesTheStatisticsAndCompletesItsAchievementsOnce()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.VeryEasy);
            Play.Solve(game);

            var metrics = Play.Get<MetricsController>().Metrics;
            // One VeryEasy completion gives a completed count of 1 and a streak of 1. It also
            // records the first completion achievement once and reports it to game services at
            // 100, while the five-game achievement stays open.
            Assert.Equal(1, metrics.OverallGameMetrics.CompletedPerGrading.Get(Grading.VeryEasy));
            Assert.Equal(1, metrics.CurrentGameCompletedStreak);
            var completed = Play.Get<PlayerController>().PlayerData.Achievements;
            Assert.Single(completed, "CompleteGameCountAchievement1");
            Assert.Equal(100, NPBinding.GameServices.AchievementProgress["CompleteGameCountAchievement1"]);
            Assert.DoesNotContain("CompleteGameCountAchievement5", completed);
        }

        [Fact]
        public void SettingsChangeThemeEmblemLanguageMusicAndFullscreenAndAreSaved()
        {
            var settings = Play.Get<SettingsViewModel>();
            // Each setting applies at once: NextLanguage moves from English to Spanish here, and
            // the volume reaches the background audio source.
            settings.UpdateTheme(ThemeService.Current.AvailableThemes.First(t => t.Id == "Green"));
            settings.SetEmblem(SudokuEmblemsType.Roman);
            settings.NextLanguage();
            settings.ChangeBgSound(0.25f);
            settings.SetFullscreen(true);

            Assert.Equal("Green", ThemeService.Current.CurrentTheme.Id);
            Assert.Equal(Languages.Spanish, ResourceManager.Instance.CurrentLanguage);
            Assert.Equal(0.25f, AudioService.Instance.BgSource.volume);
            Assert.True(Screen.fullScreen);
            // After a quit and a new start, every choice is read back from the saved settings.
            PlayerLoop.ApplicationQuit();

            Play.Start();
            var saved = Play.Get<PlayerController>().PlayerData;
            Assert.Equal("Green", ThemeService.Current.CurrentTheme.Id);
            Assert.Equal(SudokuEmblemsType.Roman, saved.Settings.Emblem);
            Assert.Equal(Languages.Spanish, ResourceManager.Instance.CurrentLanguage);
            Assert.Equal(0.25f, saved.Settings.BgMusicVolume);
            Assert.True(saved.Settings.IsFullscreen);
        }

        [Fact]
        public void ASharedLinkOpensTheSameGame()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Moderate);
            var board = game.CurrentGame.Puzzle.PrettyBoardString;
            // Sharing puts text on the clipboard whose second line is the link. Receiving that
            // link gives the grading and seed, and starting a game with them rebuilds the same
            // puzzle.
            ShareService.ShareSeedFormat(game.CurrentGame);
            DeepLinkingData opened = null;
            var link = (SudokuDeepLink)Play.Get<IDeepLinkingService>();
            link.OnDeepLinking += data => opened = data;

            link.ReceiveDeeplink(GUIUtility.systemCopyBuffer.Split('\n')[1]);

            Assert.Equal(Grading.Moderate, opened.Grading);
            Assert.False(opened.IsDailyChallenge);
            Assert.True(game.StartGame(opened.Grading, opened.Seed));
            Assert.Equal(board, game.CurrentGame.Puzzle.PrettyBoardString);
        }

        [Fact]
        public void ARewardedAdRunsItsCallbackAndTheAdOnQuitIsSkippedOnlyWithTheFullVersion()
        {
            var played = 0;
            Action<string, AdFinishedEventArgs> count = (placement, args) => played++;
            // Counts every finished ad, so both the rewarded ad and the ad on quit show up; the
            // handler is removed in finally so later tests are not counted.
            Vungle.onAdFinishedEvent += count;
            try
            {
                var rewarded = false;
                Play.Get<IAdService>().ShowRewardAd(() => rewarded = true);
                Assert.True(rewarded);
                Assert.Equal(1, played);

                var pause = Play.Get<PageNavigationService>().GetPage<PausePage>();
                // Without the full version, Quit plays an ad once the player loop runs. After
                // SuperZenkaiAcquired is set, quitting plays none.
                pause.Quit();
                PlayerLoop.Run(1);
                Assert.Equal(2, played);

                Play.Get<PlayerController>().PlayerData.SuperZenkaiAcquired = true;
                pause.Quit();
                PlayerLoop.Run(1);
                Assert.Equal(2, played);
            }
            finally
            {
                Vungle.onAdFinishedEvent -= count;
            }
        }

        [Fact]
        public void ARewardedOrSkippableAdGoesToTheFirstProviderByPriorityWithThatAdLoaded()
        {
            // AdServiceContainer picks among the providers that report the needed ad type as
            // loaded. Only rewarded has a rewarded ad, so ShowRewardAd goes to it.
            var skippable = new OneAdProvider(1, PlacementType.SkippableInterstitial);
            var rewarded = new OneAdProvider(2, PlacementType.RewardedInterstitial);
            var priorities = new AdPriorityService();
            var ads = new AdServiceContainer(new Dictionary<string, AdServiceBase> { { "skippable", skippable }, { "rewarded", rewarded } }, priorities);

            ads.ShowRewardAd(() => { });
            Assert.Equal(1, rewarded.Played);

            // With rewarded's priority changed to 0, the skippable ad still goes to skippable, the
            // only provider with that type loaded, and rewarded plays nothing more.
            priorities.AdPriorityDidChanged(new Dictionary<string, int> { { "rewarded", 0 } });
            ads.ShowSkippabledAd(() => { });
            Assert.Equal(1, skippable.Played);
            Assert.Equal(1, rewarded.Played);
        }

        /// <summary>
        /// An ad provider with one ad loaded, of the type given, which it plays whatever ad it is asked for.
        /// </summary>
        private sealed class OneAdProvider : AdServiceBase
        {
            /// <summary>
            /// IsAdAvailable(type) reports only this placement type as loaded, while
            /// IsAdAvailable() with no type always reports true.
            /// </summary>
            private readonly PlacementType _loaded;

            public OneAdProvider(int priority, PlacementType loaded) : base(priority)
            {
                _loaded = loaded;
            }

            /// <summary>
            /// Counts both reward and skippable plays; each play calls its callback at once.
            /// </summary>
            public int Played { get; private set; }

            public override void RequestAd() { }

            public override void RequestAd(PlacementType type) { }

            public override bool IsAdAvailable()
            {
                return true;
            }

            public override bool IsAdAvailable(PlacementType type)
            {
                return type == _loaded;
            }

            public override void ShowRewardAd(Action callback)
            {
                Played++;
                callback();
            }

            public override void ShowSkippabledAd(Action callback)
            {
                Played++;
                callback();
            }
        }

        [Fact]
        public void RateOpensTheStoreAndABuyAnsweredUnpaidUnlocksNothing()
        {
            var player = Play.Get<PlayerController>().PlayerData;
            // Rate opens the store link for the configured identifier and records the click on the
            // player data.
            RateService.LaunchRate();
            Assert.Equal(NPSettings.Application.StoreIdentifier, NPBinding.Utility.LastOpenedStoreLink);
            Assert.True(player.RateClicked);

            // Without PaidBilling the purchase is answered unpaid, so nothing unlocks: the game
            // still has three hints and the offer to unlock more.
            Play.Get<Purchaser>().BuyFullVersion();
            Assert.False(player.SuperZenkaiAcquired);
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            Assert.Equal(3, game.HintCount);
            Assert.True(game.CanUnlockMoreHints);

            // Inside PaidBilling the purchase is paid, and the unlock is saved and read back after
            // a restart.
            using (new PaidBilling())
            {
                Play.Get<Purchaser>().BuyFullVersion();
            }
            PlayerLoop.ApplicationQuit();
            Play.Start();
            Assert.True(Play.Get<PlayerController>().PlayerData.SuperZenkaiAcquired);
        }

        [Fact]
        public void ScoresReachTheLeaderboardsAndEachStartSchedulesOneDailyReminder()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.VeryEasy);
            Play.Solve(game);
            // The best time is converted to long before it is compared with the leaderboard score.
            var time = (long)Play.Get<MetricsController>().Metrics.GradingTimes[Grading.VeryEasy].BestTime;
            Assert.Equal(time, NPBinding.GameServices.Scores["VeryEasy_Time"]);
            Assert.Equal(1, NPBinding.GameServices.Scores["VeryEasy_Count"]);

            PlayerLoop.ApplicationQuit();
            // Quitting schedules one reminder. Its id is recorded in the notification storage, and
            // it fires later than now with the localized description as its text.
            var first = Play.Get<NotificationDataStorage>().Load().PendingNotifications.Single();
            var reminder = NPBinding.NotificationService.ScheduledNotifications.Single(n => n.Id == first);
            Assert.True(reminder.FireDate > DateTime.Now);
            Assert.Equal(ResourceManager.GetString("Notification_Desc"), reminder.AlertBody);

            Play.Start();
            PlayerLoop.ApplicationQuit();
            // A second start and quit replace the reminder: the new id differs, and the first one
            // is no longer scheduled.
            var second = Play.Get<NotificationDataStorage>().Load().PendingNotifications.Single();
            Assert.NotEqual(first, second);
            Assert.DoesNotContain(NPBinding.NotificationService.ScheduledNotifications, n => n.Id == first);
        }
    }
}
