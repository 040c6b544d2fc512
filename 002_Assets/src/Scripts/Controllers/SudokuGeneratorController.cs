using Assets.BrareNia.Helpers;
using Assets.BrareNia.Threading;
using Assets.Scripts.Managers;
using Assets.Sudoku.Sudoku.Classic.Data;
using Assets.Sudoku.Sudoku.Solver.Data;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Assets.Scripts.Controllers
{
    public class SudokuGeneratorController
    {
        private readonly ISudokuManager _sudokuManager;
        private Dictionary<Grading, TaskStatus> _backgroundTasksStatus;
        private TaskStatus _dailyBackgrondTaskStatus;
        private readonly CancellationTokenSlim _cancellationToken;
        private readonly CancellationTokenSlim _dailyCancellationToken;
        private readonly SudokuDailyManager _dailyManager;

        public SudokuGeneratorController(ISudokuManager sudokuManager, SudokuDailyManager dailyManager)
        {
            _sudokuManager = sudokuManager;
            _backgroundTasksStatus = new Dictionary<Grading, TaskStatus>();
            _cancellationToken = new CancellationTokenSlim();
            _dailyManager = dailyManager;
        }

        /// <summary>
        /// Load the puzzles so they can be used. Probably the puzzles will have already been generated and stored, but otherwise we start to generate some
        /// </summary>
        public void LoadPuzzles()
        {
            _sudokuManager.InicializeManager();
            _dailyManager.InicializeManager();

            if (!_dailyManager.AreEnoughPuzzles())
            {
                LaunchBackgroundTaskToGenerateDaliyPuzzles();
            }
        }

        /// <summary>
        /// Save puzzles to be reused on next execution
        /// </summary>
        public void SavePuzzles()
        {
            _cancellationToken.Cancel();

            _sudokuManager.Save();
            _dailyManager.Save();
        }

        /// <summary>
        /// Returns the puzzle that has to be played
        /// </summary>
        /// <param name="difficulty">The desired difficulty</param>
        public Puzzle GetSudokuPuzzle(Grading difficulty)
        {
            return GetPuzzle(difficulty);
        }

        public Puzzle GetSudokuPuzzle(Grading difficulty, int seed)
        {
            return GetPuzzle(difficulty, seed);
        }
        
        private Puzzle GetPuzzle(Grading difficulty)
        {
            Puzzle puzzle = null;
            puzzle = _sudokuManager.GetPuzzle(difficulty);
            ThreadPoolExtensions.QueueSaveUserWorkItem(() => 
            {
                CheckIfAreEnoughPuzzlesWithTasks(difficulty);
            });
            return puzzle;
        }

        private Puzzle GetPuzzle(Grading difficulty, int seed)
        {
            Puzzle puzzle = null;
            puzzle = _sudokuManager.GetPuzzle(difficulty, seed);
            ThreadPoolExtensions.QueueSaveUserWorkItem(() =>
            {
                CheckIfAreEnoughPuzzlesWithTasks(difficulty);
            });
            return puzzle;
        }

        /// <summary>
        /// Checks if there is a sufficient quantity of puzzles for the given difficulty
        /// if there isnt, a background task will be launched to generate them
        /// </summary>
        /// <param name="difficulty"></param>
        private void CheckIfAreEnoughPuzzlesWithTasks(Grading difficulty)
        {
            if (!_sudokuManager.AreEnoughPuzzles(difficulty))
            {
                LaunchBackgroundTaskToGeneratePuzzles(difficulty);
            }
        }

        /// <summary>
        /// checks if theres a task generating puzzles for the given difficulty. if not, a new task will be launched
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void LaunchBackgroundTaskToGeneratePuzzles(Grading difficulty)
        {
            TaskStatus task;
            if (_backgroundTasksStatus.ContainsKey(difficulty))
            {
                task = _backgroundTasksStatus[difficulty];
                if (task.State == ThreadState.Running)
                {
                    return;
                }
            }
            else
            {
                task = new TaskStatus();
                _backgroundTasksStatus.Add(difficulty, task);
            }

            task.Running();
            ThreadPoolExtensions.QueueSaveUserWorkItem(() => { 
                _sudokuManager.GeneratePuzzleBatch(difficulty, _cancellationToken);
                task.Finish();
            });
        }

        private void LaunchBackgroundTaskToGenerateDaliyPuzzles()
        {
            if (_dailyBackgrondTaskStatus != null)
            {
                if (_dailyBackgrondTaskStatus.State == ThreadState.Running)
                {
                    return;
                }
            }
            else
            {
                _dailyBackgrondTaskStatus = new TaskStatus();
            }
            ThreadPoolExtensions.QueueSaveUserWorkItem(() => {
                _dailyBackgrondTaskStatus.Running();
                _dailyManager.GeneratePuzzleBatch(_cancellationToken);
                _dailyBackgrondTaskStatus.Finish(); });
        }

        public long GetDailySeed()
        {
            return _dailyManager.GetDailySeed();
        }

        public Puzzle GetDailyPuzzle(string seedStr)
        {
            return _dailyManager.GetPuzzle(seedStr);
        }
    }
}
