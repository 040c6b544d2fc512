/*
 * Keeps one generated Sudoku per calendar day, keyed by the midnight DateTime, and persists the
 * map through SudokuDailyStorage. InicializeManager loads the stored map and drops past days,
 * GeneratePuzzleBatch fills today and the following six days, and GetPuzzle serves a day from the
 * map or generates it on demand. Both paths derive the puzzle from the day's tick count: the full
 * value becomes Puzzle.Seed, while its truncation to int seeds both the grading choice and the
 * factory. Save must be called for new puzzles to reach storage.
 */
using System;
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
    public class SudokuDailyManager
    {
        private const int MaxPuzzleSize = 7;
        private readonly SudokuFactory _factory;
        private readonly SudokuDailyStorage _dailystorage;
        private Dictionary<DateTime, Puzzle> _puzzles;
        private int _numberOfPuzzlesRemoved;

        public SudokuDailyManager(SudokuFactory factory, SudokuDailyStorage dailyStorage)
        {
            _factory = factory;
            _dailystorage = dailyStorage;
        }

        public void InicializeManager()
        {
            // Wrapping the single Load result in an array and filtering nulls turns a null load
            // into an empty sequence, so _puzzles stays null and is then replaced with an empty
            // map.
            var dictionarys = new[] { _dailystorage.Load() }.Where(d => d != null);
            if (dictionarys != null && dictionarys.Any())
            {
                _puzzles = dictionarys.FirstOrDefault();
            }

            _puzzles = _puzzles ?? new Dictionary<DateTime, Puzzle>();
            RemoveOldPuzzles();
        }

        public void Save()
        {
            _dailystorage.Save(_puzzles);
        }

        public long GetDailySeed()
        {
            return DateTime.Today.Date.Ticks;
        }

        public Puzzle GetPuzzle(string seedStr)
        {
            var date = DateTime.Today.Date;
            long seed = date.Ticks;

            if (!string.IsNullOrEmpty(seedStr))
            {
                long parsedSeed;
                if (long.TryParse(seedStr, out parsedSeed))
                {
                    seed = parsedSeed;
                    // The parsed ticks become the lookup key, so a seed string only finds a stored
                    // puzzle when it equals a stored key exactly, such as the midnight ticks
                    // GeneratePuzzleBatch uses; a negative or out-of-range value makes the
                    // DateTime constructor throw.
                    date = new DateTime(seed);
                }
            }

            // The cast keeps the low 32 bits: a seed of 4294967297 becomes 1.
            int numberSeed = (int) seed;
            if (_puzzles != null && _puzzles.ContainsKey(date) && _puzzles[date] != null)
            {
                return _puzzles[date];
            }

            var grading = RandomGrading(numberSeed);
            var puzzle = _factory.GetSudokuByDifficultyAndSeed(grading, numberSeed);

            if (_puzzles != null && _puzzles.ContainsKey(date))
            {
                _puzzles.Remove(date);
            }

            _puzzles.Add(date, puzzle);
            puzzle.Seed = seed;
            return puzzle;
        }

        /// <summary>
        /// True only while _numberOfPuzzlesRemoved is zero; RemoveOldPuzzles sets it to a nonzero
        /// value in both of its branches whenever a map exists.
        /// </summary>
        public bool AreEnoughPuzzles()
        {
            if (_puzzles != null && _numberOfPuzzlesRemoved == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void RemoveOldPuzzles()
        {
            if (_puzzles != null)
            {
                // Keys before today's midnight are copied to a list first because entries cannot
                // be removed from the dictionary while its keys are being enumerated.
                var removePuzzles = _puzzles.Keys.ToList().FindAll(d => d < DateTime.Today);
                if (removePuzzles != null && removePuzzles.Count > 0)
                {
                    _numberOfPuzzlesRemoved = removePuzzles.Count;
                    foreach (var date in removePuzzles)
                    {
                        _puzzles.Remove(date);
                    }
                }
                else
                {
                    _numberOfPuzzlesRemoved = MaxPuzzleSize;
                }
            }
        }

        public void GeneratePuzzleBatch(CancellationTokenSlim cancelToken)
        {
            var factory = new SudokuFactory();
            if (cancelToken.IsCancellationRequested)
            {
                return;
            }

            if (_puzzles == null)
            {
                _puzzles = new Dictionary<DateTime, Puzzle>();
            }

            for (int j = 0; j < MaxPuzzleSize; j++)
            {
                if (cancelToken.IsCancellationRequested)
                {
                    return;
                }

                var date = DateTime.Today.AddDays(j);
                // Dates already holding a non-null puzzle are skipped, so repeated calls only fill
                // gaps.
                if (!_puzzles.ContainsKey(date) || (_puzzles.ContainsKey(date) && _puzzles[date] == null))
                {
                    var seed = (int) date.Ticks;
                    var grading = RandomGrading(seed);
                    var puzzle = factory.GetSudokuByDifficultyAndSeed(grading, seed, cancelToken);
                    puzzle.Seed = date.Ticks;

                    if (_puzzles.ContainsKey(date))
                    {
                        _puzzles[date] = puzzle;
                    }
                    else
                    {
                        _puzzles.Add(date, puzzle);
                    }
                }
            }
        }

        private Grading RandomGrading(int seed)
        {
            var random = new IoRandom(seed);
            var values = Enum.GetValues(typeof(Grading));
            return (Grading) values.GetValue(random.Next(values.Length));
        }
    }
}
