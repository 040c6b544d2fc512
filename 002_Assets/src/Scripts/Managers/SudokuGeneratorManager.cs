/*
 * Keeps a per-Grading queue of pre-generated puzzles, persisted through SudokuGeneratedStorage,
 * and hands them out before falling back to other sources. Without a seed a request takes the
 * oldest queued puzzle, else a SudokuDefaultManager pool puzzle, else a freshly generated one;
 * with a seed it takes the queued puzzle whose Seed matches, else generates one from that seed.
 * The GeneratePuzzleBatch overloads top each queue up to MaxPuzzleSize, and AreEnoughPuzzles
 * reports whether a queue is above MinPuzzleSize. InicializeManager also initializes the injected
 * default manager.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Core;
using Assets.BrareNia.Threading;
using Assets.Scripts.Storage;
using Assets.Sudoku.Sudoku.Classic;
using Assets.Sudoku.Sudoku.Classic.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Managers
{
    public class SudokuGeneratorManager : ISudokuManager
    {
        /// <summary>
        /// Refill target and threshold: a queue holding 12 gets 18 new puzzles, and counts as
        /// enough only once it holds 16 or more.
        /// </summary>
        private const int MaxPuzzleSize = 30;
        private const int MinPuzzleSize = 15;
        private readonly SudokuFactory _factory;
        private readonly SudokuDefaultManager _defaultManager;
        private readonly SudokuGeneratedStorage _generateStorage;
        private Dictionary<Grading, LinkedList<Puzzle>> _puzzles;
        private Dictionary<Grading, LinkedList<Puzzle>> _seedPuzzles;

        public SudokuGeneratorManager(SudokuFactory factory, SudokuDefaultManager defaultManager,
            SudokuGeneratedStorage generatedStorage)
        {
            _factory = factory;
            _defaultManager = defaultManager;
            _generateStorage = generatedStorage;
        }

        public void InicializeManager()
        {
            // A null load leaves _puzzles as it was; the batch methods create the map on first
            // use.
            var dictionarys = new[] { _generateStorage.Load() }.Where(d => d != null);
            if (dictionarys != null && dictionarys.Any())
            {
                _puzzles = dictionarys.FirstOrDefault();
            }

            _defaultManager.InicializeManager();
        }

        public void Save()
        {
            _generateStorage.Save(_puzzles);
        }

        public Puzzle GetPuzzle(Grading difficulty)
        {
            return GetPuzzleGeneratedOrDefault(difficulty);
        }

        public Puzzle GetPuzzle(Grading difficulty, int seed)
        {
            return GetPuzzleGeneratedOrDefault(difficulty, seed);
        }

        public bool AreEnoughPuzzles(Grading difficulty)
        {
            if (_puzzles != null
                && _puzzles.ContainsKey(difficulty)
                && _puzzles[difficulty] != null
                && _puzzles[difficulty].Count > MinPuzzleSize)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void GeneratePuzzleBatch(Grading difficulty)
        {
            if (_puzzles == null)
            {
                _puzzles = new Dictionary<Grading, LinkedList<Puzzle>>();
            }

            if (!_puzzles.ContainsKey(difficulty))
            {
                _puzzles.Add(difficulty, new LinkedList<Puzzle>());
            }

            // Computed once before the loop, so the queue ends at exactly MaxPuzzleSize; a queue
            // already at or above it gets nothing. This overload does not call Save.
            var totalPuzzles = MaxPuzzleSize - _puzzles[difficulty].Count;
            for (int i = 0; i < totalPuzzles; i++)
            {
                var puzzle = _factory.GetSudokuByDifficulty(difficulty);
                _puzzles[difficulty].AddLast(puzzle);
            }
        }

        public void GeneratePuzzleBatch(Grading difficulty, CancellationTokenSlim cancelToken)
        {
            // Uses its own SudokuFactory instead of the injected one, and hands the token to each
            // generation call.
            var factory = new SudokuFactory();
            if (cancelToken.IsCancellationRequested)
            {
                return;
            }

            if (_puzzles == null)
            {
                _puzzles = new Dictionary<Grading, LinkedList<Puzzle>>();
            }

            if (!_puzzles.ContainsKey(difficulty))
            {
                _puzzles.Add(difficulty, new LinkedList<Puzzle>());
            }

            var totalPuzzles = MaxPuzzleSize - _puzzles[difficulty].Count;
            for (int i = 0; i < totalPuzzles; i++)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    // Returning here skips Save, so puzzles added before cancellation stay in
                    // memory until the next Save.
                    return;
                }

                var puzzle = factory.GetSudokuByDifficulty(difficulty, cancelToken);
                _puzzles[difficulty].AddLast(puzzle);
            }

            Save();
        }

        /// <summary>
        /// For each of the nine rows, tries columns in random order without repeats and copies the
        /// solution value into the first empty cell (value 0) found, so at most one cell per row is
        /// revealed; a full row is left unchanged.
        /// </summary>
        private void ShowMoreCellFromEasyPuzzle(Puzzle puzzle)
        {
            var random = new IoRandom((int) puzzle.Seed);
            for (int i = 0; i < 9; i++)
            {
                var list = Enumerable.Range(0, 9).ToList();
                while (list.Count > 0)
                {
                    var randomColumnToShow = list[random.Next(0, list.Count)];
                    list.Remove(randomColumnToShow);
                    if (puzzle.Board[i, randomColumnToShow] == 0)
                    {
                        puzzle.Board[i, randomColumnToShow] = puzzle.Solution[i, randomColumnToShow];
                        break;
                    }
                }
            }
        }

        private Puzzle GetPuzzleGeneratedOrDefault(Grading difficulty)
        {
            Puzzle puzzleActive = null;
            if (_puzzles != null
                && _puzzles.ContainsKey(difficulty)
                && _puzzles[difficulty].Count > 0)
            {
                // Queues are served first-in first-out: the oldest generated puzzle is returned
                // and removed.
                puzzleActive = _puzzles[difficulty].First.Value;
                _puzzles[difficulty].RemoveFirst();
            }
            else
            {
                // The default pool returns null when it has nothing for this grading, which leads
                // to synchronous generation.
                puzzleActive = _defaultManager.GetPuzzle(difficulty) ??
                               _factory.GetSudokuByDifficulty(difficulty);
            }

            return puzzleActive;
        }

        private Puzzle GetPuzzleGeneratedOrDefault(Grading difficulty, int seed)
        {
            Puzzle puzzleActive = null;
            if (_puzzles != null && _puzzles.ContainsKey(difficulty) && _puzzles[difficulty].Count > 0)
            {
                // Searches the whole queue for a matching Seed rather than taking the head; the
                // match is removed so it is served once.
                puzzleActive =
                    _puzzles[difficulty].FirstOrDefault(p => p.Seed == seed);
                if (puzzleActive != null)
                {
                    _puzzles[difficulty].Remove(puzzleActive);
                    return puzzleActive;
                }
            }

            // No default-pool fallback here, since a pool puzzle would not carry the requested
            // seed.
            puzzleActive = _factory.GetSudokuByDifficultyAndSeed(difficulty, seed);

            return puzzleActive;
        }

        /// <summary>
        /// Two puzzles count as the same when their PrettyBoardString texts are equal; both the
        /// generated queues and _seedPuzzles for the puzzle's grading are checked.
        /// </summary>
        private bool AlreadyContainsPuzzle(Puzzle newPuzzle)
        {
            var difficulty = newPuzzle.Difficulty;
            if (_puzzles != null && _puzzles.ContainsKey(difficulty))
            {
                var puzzles = _puzzles[difficulty].Where(p => p.PrettyBoardString == newPuzzle.PrettyBoardString);
                if (puzzles.Any())
                {
                    return true;
                }
            }

            if (_seedPuzzles != null && _seedPuzzles.ContainsKey(difficulty))
            {
                var puzzles = _seedPuzzles[difficulty].Where(p => p.PrettyBoardString == newPuzzle.PrettyBoardString);
                if (puzzles.Any())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
