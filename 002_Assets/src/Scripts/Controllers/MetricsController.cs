/*
 * Entry point for gameplay events: each method forwards the event to a Logger that writes into
 * MetricsDatabase, to game-service reports and to analytics. Every call is wrapped in SafeCall, so
 * an exception in one target is swallowed and the other targets still run. Load must run before
 * any event method, because it creates Metrics and _logger and registers this instance as
 * Log.Instance.
 */
using System;
using System.Linq;
using Assets.BrareNia.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Services.GameServices;
using Assets.Scripts.Storage;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Controllers
{
    public class MetricsController : ILogger
    {
        private readonly MetricsStorage _metricsStorage;
        private readonly AnalyticsService _analyticsService;
        private readonly PlayerController _playerController;
        private readonly IGameServices _gameServices;

        public MetricsController(MetricsStorage metricsStorage, AnalyticsService analyticsService, PlayerController playerController, IGameServices gameServices)
        {
            _metricsStorage = metricsStorage;
            _analyticsService = analyticsService;
            _playerController = playerController;
            _gameServices = gameServices;
        }

        public MetricsDatabase Metrics { get; set; }

        private Logger _logger;

        public void Load(bool fromPause)
        {
            // When resuming from pause with metrics already in memory, the current database is
            // kept; otherwise it is reloaded from storage, or created new if storage returns null.
            if (Metrics == null || !fromPause)
            {
                Metrics = _metricsStorage.Load() ?? new MetricsDatabase();
                _logger = new Logger(Metrics);
                Metrics.PlayData = _playerController.PlayerData;
                Log.Instance = this;
            }

            // Openings goes up on every load, including resume; a count of 4 starts the analytics
            // session with 5.
            _analyticsService.Start(++Metrics.Openings);
        }

        /// <summary>
        /// Writes the metrics and ends the analytics session whatever fromPause is.
        /// </summary>
        public void Save(bool fromPause = false)
        {
            _metricsStorage.Save(Metrics);
            _analyticsService.End();
        }

        public void StartGame(SudokuGame game)
        {
            SafeCall(() => _logger.StartGame(game));
            // Runs after the logger call, so the total it reads includes whatever the logger
            // recorded for this game.
            SafeCall(() => _gameServices.ReportPlays(Metrics.OverallGameMetrics.PlaysPerGrading.Total, false));
            SafeCall(() => _analyticsService.ReportGameStart(game));
        }

        public void GameComplete()
        {
            SafeCall(() => _logger.GameComplete());
            // The reports share one SafeCall, so a failure in any of them skips the rest of this
            // block.
            SafeCall(() =>
                {
                    // The difficulty is taken from the first key in the current game's plays per
                    // grading; if that collection is empty, First throws and none of the reports
                    // below are sent.
                    var difficulty = Metrics.CurrentGameMetrics.PlaysPerGrading.Keys.First().GetValue<Assets.Sudoku.Sudoku.Solver.Data.Grading>();
                    _gameServices.ReportTime(difficulty, Metrics.CurrentGameMetrics.TotalTimeInPuzzles);
                    _gameServices.ReportComplete(difficulty, Metrics.OverallGameMetrics.CompletedPerGrading.Get(difficulty));

                    if (Metrics.CurrentGameMetrics.IsDailyChallenge)
                    {
                        _gameServices.ReportDaily(Metrics.DailyChallengesCompleted);
                    }

                    _analyticsService.ReportGameEnd(Metrics.CurrentGameMetrics.TotalTimeInPuzzles, difficulty, Metrics.CurrentGameMetrics.IsDailyChallenge);
                });
        }

        public void Giveup()
        {
            SafeCall(() => _logger.Giveup());
            // The final flag tells analytics whether a remote game is in progress.
            SafeCall(() => _analyticsService.ReportGiveUp(Metrics.GetCurrentGameUniqueGrading(),
                                                    Metrics.CurrentGameMetrics.TotalTimeInPuzzles,
                                                    Metrics.CurrentGameMetrics.IsDailyChallenge,
                                                    Metrics.CurrentRemoteGame != null));
        }

        public void PauseGame()
        {
            SafeCall(() => _logger.PauseGame());
        }

        public void ContinueGame(SudokuGame game)
        {
            SafeCall(() => _logger.ContinueGame(game));
        }

        public void ResumeGame()
        {
            SafeCall(() => _logger.ResumeGame());
        }

        public void ReportNumber()
        {
            SafeCall(() => _logger.ReportNumber());
        }

        public void ReportAnnotation()
        {
            SafeCall(() => _logger.ReportAnnotation());
        }

        public void ReportHelpUse(SudokuHelpType help)
        {
            SafeCall(() => _logger.ReportHelpUse(help));
            SafeCall(() => _analyticsService.ReportHelpUsed(help, Metrics.GetCurrentGameUniqueGrading()));
        }

        public void Share(SudokuGame game)
        {
            SafeCall(() => _logger.Share(game));
            SafeCall(() => _analyticsService.ReportShare(game.Puzzle.Difficulty));
        }

        public void RemoteGameComplete(Assets.Sudoku.Sudoku.Solver.Data.Grading puzzleDifficulty, bool isDaily)
        {
            SafeCall(() => _logger.RemoteGameComplete(puzzleDifficulty, isDaily));
            SafeCall(() =>  _analyticsService.ReportRemoteGameEnd(Metrics.CurrentGameMetrics.TotalTimeInPuzzles, puzzleDifficulty, isDaily));
        }

        public void RemoteGameStart(SudokuRemoteGameType remoteGameType, Assets.Sudoku.Sudoku.Solver.Data.Grading puzzleDifficulty)
        {
            SafeCall(() => _logger.RemoteGameStart(remoteGameType, puzzleDifficulty));
            // Reports the remote play total, with true marking it as remote, instead of the local
            // total used in StartGame.
            SafeCall(() => _gameServices.ReportPlays(Metrics.OverallGameMetrics.RemotePlaysPerGrading.Total, true));
            SafeCall(() => _analyticsService.ReportRemoteGameStart(remoteGameType, puzzleDifficulty, Metrics.CurrentGameMetrics.IsDailyChallenge));
        }

        public void SetTheme(string theme)
        {
            SafeCall(() => _logger.SetTheme(theme));
            SafeCall(() => _analyticsService.ReportTheme(theme));
        }

        public void SetEmblem(SudokuEmblemsType emblem)
        {
            SafeCall(() => _logger.SetEmblem(emblem));
            SafeCall(() => _analyticsService.ReportEmblem(emblem));
        }

        public void PublicRemoteGameStart(Assets.Sudoku.Sudoku.Solver.Data.Grading levelSelected)
        {
            SafeCall(() => _analyticsService.PublicRemoteGameStart(levelSelected));
        }

        public void PublicRemoteGamePublished(Assets.Sudoku.Sudoku.Solver.Data.Grading levelSelected)
        {
            SafeCall(() => _analyticsService.PublicRemoteGamePublished(levelSelected));
        }

        public void PublicRemoteGameEnd(Assets.Sudoku.Sudoku.Solver.Data.Grading puzzleDifficulty)
        {
            SafeCall(() => _analyticsService.PublicRemoteGameEnd(puzzleDifficulty));
        }

        /// <summary>
        /// Catches and discards every exception, so callers never learn that a metrics or reporting
        /// call failed.
        /// </summary>
        private void SafeCall(Action a)
        {
            try
            {
                a.Invoke();
            }
            catch
            {
            }
        }
    }
}
