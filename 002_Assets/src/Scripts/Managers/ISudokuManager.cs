/*
 * Manages the supply of puzzles for each difficulty level. It initializes and saves, gets a Puzzle
 * for a Grading with an optional seed, and checks whether enough puzzles exist for that level. It
 * can generate a batch for a level, optionally with a CancellationTokenSlim so the work can be
 * cancelled.
 */
using Assets.BrareNia.Threading;
using Assets.Sudoku.Sudoku.Classic.Data;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public interface ISudokuManager
    {
        void InicializeManager();
        void Save();

        Puzzle GetPuzzle(Grading difficulty);
        Puzzle GetPuzzle(Grading difficulty, int seed);
        bool AreEnoughPuzzles(Grading difficulty);
        void GeneratePuzzleBatch(Grading difficulty, CancellationTokenSlim cancelToken);
        void GeneratePuzzleBatch(Grading difficulty);
    }
}
