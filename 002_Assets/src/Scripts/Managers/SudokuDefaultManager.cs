/*
 * Serves prebuilt Sudoku puzzles from a read-only pool loaded once from SudokuDefaultStorage; Save
 * and both GeneratePuzzleBatch overloads do nothing, and the seed argument is ignored. For each
 * Grading it keeps a shuffled list of indexes into that grading's pool and consumes one per
 * request, reshuffling when the list runs low, so puzzles repeat only after most of a pass.
 * InicializeManager must run first, since it builds the index lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Core;
using Assets.BrareNia.Threading;
using Assets.Scripts.Storage;
using Assets.Sudoku.Sudoku.Classic.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Managers
{
    public class SudokuDefaultManager : ISudokuManager
    {
        private readonly SudokuDefaultStorage _defaultStorage;
        private Dictionary<Grading, LinkedList<Puzzle>> _defaulPuzzles;
        private Dictionary<Grading, List<int>> _defaultRandomIndexs;
        private readonly IoRandom _randomDefaultPuzzle;
        private int _maxPuzzleSize = 25;
        private int MinPuzzleSize = 5;

        public SudokuDefaultManager(SudokuDefaultStorage defaultStorage)
        {
            _defaultStorage = defaultStorage;
            _randomDefaultPuzzle = new IoRandom();
        }

        public void InicializeManager()
        {
            var dictionarys = _defaultStorage.LoadAll();
            if (dictionarys == null)
            {
                return;
            }

            _defaulPuzzles = dictionarys.FirstOrDefault();

            if (_defaulPuzzles != null)
            {
                int size = Enum.GetNames(typeof(Grading)).Length;
                // The pool size is taken from the first grading's list and used for every grading,
                // so the indexes assume each list is at least that long.
                _maxPuzzleSize = _defaulPuzzles.ElementAt(0).Value.Count;
                _defaultRandomIndexs = new Dictionary<Grading, List<int>>();
                // Gradings are built from ordinals 0 to count minus one, which matches the enum
                // only if its values run contiguously from zero.
                for (int i = 0; i < size; i++)
                {
                    Grading grading = (Grading) Enum.ToObject(typeof(Grading), i);
                    _defaultRandomIndexs.Add(grading, RandomIndexs());
                }
            }
        }

        public void Save()
        {
        }

        public Puzzle GetPuzzle(Grading difficulty)
        {
            return GetRandomDefaultSudoku(difficulty);
        }

        public Puzzle GetPuzzle(Grading difficulty, int seed)
        {
            return GetRandomDefaultSudoku(difficulty);
        }

        public bool AreEnoughPuzzles(Grading difficulty)
        {
            if (_defaulPuzzles != null
                && _defaulPuzzles.ContainsKey(difficulty)
                && _defaulPuzzles[difficulty] != null
                && _defaulPuzzles[difficulty].Count > MinPuzzleSize)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void GeneratePuzzleBatch(Grading difficulty, CancellationTokenSlim cancelToken)
        {
        }

        public void GeneratePuzzleBatch(Grading difficulty)
        {
        }

        private Puzzle GetRandomDefaultSudoku(Grading difficulty)
        {
            Puzzle puzzleActive = null;
            if (_defaulPuzzles != null && _defaulPuzzles.ContainsKey(difficulty) && _defaulPuzzles[difficulty].Count > 0)
            {
                int index = _defaultRandomIndexs[difficulty].FirstOrDefault();
                _defaultRandomIndexs[difficulty].Remove(index);
                puzzleActive = _defaulPuzzles[difficulty].ElementAt(index);
                ManageDefaultSudoku(difficulty);
                // The flag is set on the pooled instance itself, so it stays set on later draws of
                // the same puzzle.
                puzzleActive.IsDefultPuzzle = true;
            }

            return puzzleActive;
        }

        private void ManageDefaultSudoku(Grading difficulty)
        {
            // Checked right after an index is removed: with a pool of 25, 24 indexes are served
            // and the last one is dropped when the list is reshuffled.
            if (_defaultRandomIndexs != null
                && _defaultRandomIndexs.ContainsKey(difficulty)
                && _defaultRandomIndexs[difficulty] != null
                && _defaultRandomIndexs[difficulty].Count <= 1)
            {
                _defaultRandomIndexs[difficulty] = RandomIndexs();
            }
        }

        private List<int> RandomIndexs()
        {
            // Sorting the range by a fresh random key per element gives a shuffled permutation of
            // 0 to _maxPuzzleSize minus one; Take keeps all of it.
            return Enumerable.Range(0, _maxPuzzleSize).OrderBy(x => _randomDefaultPuzzle.Next()).Take(_maxPuzzleSize)
                .ToList();
        }
    }
}
