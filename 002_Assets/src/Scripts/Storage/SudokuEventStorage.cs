/*
 * Persists a grading-to-puzzle-list dictionary through the injected IStorage as
 * "sudokueventpuzzles.dat".
 */
using System.Collections.Generic;
using Assets.BrareNia.Storage;
using Assets.Sudoku.Sudoku.Classic.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Storage
{
    public class SudokuEventStorage : ApplicationDataPathGenericStorage<Dictionary<Grading, LinkedList<Puzzle>>>
    {
        public SudokuEventStorage(IStorage storage) : base("sudokueventpuzzles.dat", storage)
        {
        }
    }
}
