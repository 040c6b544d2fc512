/*
 * Turns game events into updates of a MetricsDatabase; Log exposes a settable static ILogger.
 * StartGame or ContinueGame must run before GameComplete or Giveup, which read the remembered
 * current game. Most counters go through UpdateGameMetrics, which changes the current game's
 * metrics when present and always the overall metrics. Writes to GamesCompleted, Shares,
 * RemoteGamesCompleted and CurrentRemoteGame raise the notifications achievements watch.
 */
using System;
using System.Linq;
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Slam;
using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam.Achievements;
using Assets.Scripts.Slam.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam
{
    public static class Log
    {
        public static ILogger Instance { get; set; }
    }

    public class Logger : ILogger
    {
        private readonly MetricsDatabase _metrics;

        public Logger(MetricsDatabase metrics)
        {
            _metrics = metrics;
            // A loaded database may lack overall metrics; recreating them keeps UpdateGameMetrics
            // from failing on null.
            _metrics.OverallGameMetrics = _metrics.OverallGameMetrics ?? new GameMetrics();
        }

        private SudokuGame _currentGame;

        public void StartGame(SudokuGame game)
        {
            // Cleared so a previous remote game's data doesn't carry over;
            // RemoteGameTypeAchievement ignores this null.
            _metrics.CurrentRemoteGame = null;

            _currentGame = game;

            InitGame(game);
        }

        private void InitGame(SudokuGame game)
        {
            _metrics.CurrentSeed = game.Seed;

            // The game's own metrics object becomes the current one, so per-game counts build up
            // on the game and ContinueGame can reattach them.
            _metrics.CurrentGameMetrics = game.Metrics;

            if (game.IsDailyChallenge)
            {
                _metrics.DailyChallengesStarted++;
            }

            _metrics.GamesStarted++;

            // Recorded in both current and overall metrics; GetCurrentGameUniqueGrading later
            // reads this key back.
            UpdateGameMetrics(gm =>
                                  {
                                      gm.PlaysPerGrading.Increment(game.Puzzle.Difficulty);
                                  });

            UpdateGameMetrics(gm =>
            {
                gm.IsDailyChallenge = game.IsDailyChallenge;
            });

            if (!string.IsNullOrEmpty(_metrics.CurrentTheme))
            {
                _metrics.ThemesUsedInGames.Increment(_metrics.CurrentTheme);
            }
            // Counted even if no emblem was set, under the enum's default value.
            _metrics.EmblemsUsedInGames.Increment(_metrics.CurrentEmblem);
        }

        public void GameComplete()
        {
            var time = _currentGame.Time;
            var timeMetrics = _metrics.GradingTimes[_currentGame.Puzzle.Difficulty];
            timeMetrics.TotalTime += time;
            // Zero counts as no record yet, so the first completion sets both bounds; e.g. times
            // 120 then 90 give worst 120, best 90, total 210.
            if (timeMetrics.WorstTime < time || timeMetrics.WorstTime == 0)
                timeMetrics.WorstTime = time;
            if (timeMetrics.BestTime > time || timeMetrics.BestTime == 0)
                timeMetrics.BestTime = time;

            if (CurrentGameIsDailyChallenge())
            {
                _metrics.DailyChallengesCompleted++;
            }

            // Grows per completion and Giveup resets it; LongestStreak keeps the maximum.
            _metrics.CurrentGameCompletedStreak++;
            _metrics.LongestStreak = Math.Max(_metrics.LongestStreak, _metrics.CurrentGameCompletedStreak);

            UpdateGameMetrics(gm =>
                                  {
                                      gm.CompletedPerGrading.Increment(_currentGame.Puzzle.Difficulty);
                                  });

            UpdateGameMetrics(gm =>
                                  {
                                      // The cast to long drops any fractional time.
                                      gm.TotalTimeInPuzzles += (long)_currentGame.Time;
                                  });

            // Incremented last, so achievements notified by this see the other counters already
            // updated.
            _metrics.GamesCompleted++;
        }

        public void Giveup()
        {
            _metrics.CurrentGameCompletedStreak = 0;

            // Current-game time is assigned while overall time is added to; no completion counters
            // change.
            _metrics.CurrentGameMetrics.TotalTimeInPuzzles = (long)_currentGame.Time;
            _metrics.OverallGameMetrics.TotalTimeInPuzzles += (long)_currentGame.Time;

            // Abandoned time adds to the grading's total but not to best or worst.
            _metrics.GradingTimes[_currentGame.Puzzle.Difficulty].TotalTime += _currentGame.Time;
        }

        public void PauseGame()
        {
        }

        /// <summary>
        /// Unlike StartGame, counts no new start and leaves CurrentRemoteGame as is.
        /// </summary>
        public void ContinueGame(SudokuGame game)
        {
            _currentGame = game;
            _metrics.CurrentGameMetrics = game.Metrics;
        }

        public void ResumeGame()
        {
        }

        public void ReportNumber()
        {
            UpdateGameMetrics(gm =>
            {
                gm.Plays++;
            });
        }

        public void ReportAnnotation()
        {
            UpdateGameMetrics(gm =>
            {
                gm.Annotations++;
            });
        }

        /// <summary>
        /// Other help types change nothing.
        /// </summary>
        public void ReportHelpUse(SudokuHelpType help)
        {
            switch (help)
            {
                case SudokuHelpType.Hint:
                    UpdateGameMetrics(gm =>
                    {
                        gm.Hints++;
                    });
                    break;
                case SudokuHelpType.LastValidBoard:
                    UpdateGameMetrics(gm =>
                    {
                        gm.LastValidBoard++;
                    });
                    break;
            }
        }

        private SudokuGame _lastShare;

        public void Share(SudokuGame game)
        {
            // Reference check: the same game instance shared again is skipped, while a different
            // game in between lets it count again.
            if (ReferenceEquals(_lastShare, game))
                return;

            _lastShare = game;
            _metrics.Shares++;
        }

        public void RemoteGameStart(SudokuRemoteGameType option, Grading dif)
        {
            // Replacing the object raises the CurrentRemoteGame notification that
            // RemoteGameTypeAchievement checks.
            _metrics.CurrentRemoteGame = new RemoteGameMetrics()
                {
                    RemoteType = option,
                };

            // Only overall metrics record remote starts; the current game's counter is untouched.
            _metrics.OverallGameMetrics.RemotePlaysPerGrading.Increment(dif);
        }

        public void SetTheme(string theme)
        {
            _metrics.CurrentTheme = theme;
        }

        public void SetEmblem(SudokuEmblemsType emblem)
        {
            _metrics.CurrentEmblem = emblem;
        }

        public void PublicRemoteGameStart(Grading levelSelected)
        {
        }

        public void PublicRemoteGamePublished(Grading levelSelected)
        {
        }

        public void PublicRemoteGameEnd(Grading puzzleDifficulty)
        {
        }

        public void RemoteGameComplete(Grading dif, bool isDaily)
        {
            UpdateGameMetrics(gm => gm.RemoteCompletedPerGrading.Increment(dif));
            // Requires an earlier RemoteGameStart, as CurrentRemoteGame is dereferenced here and
            // StartGame sets it to null.
            _metrics.CurrentRemoteGame.IsDaily = isDaily;
            _metrics.RemoteGamesCompleted++;
        }

        private void UpdateGameMetrics(Action<GameMetrics> update)
        {
            // With no current game metrics, e.g. before any game starts, only the overall metrics
            // change.
            if (_metrics.CurrentGameMetrics != null)
                update(_metrics.CurrentGameMetrics);
            update(_metrics.OverallGameMetrics);
        }

        private bool CurrentGameIsDailyChallenge()
        {
            return _currentGame.IsDailyChallenge;
        }
    }
}
