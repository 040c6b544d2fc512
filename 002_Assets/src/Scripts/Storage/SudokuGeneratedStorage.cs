/*
 * Persists generated puzzles grouped by grading through the injected IStorage as
 * "puzzlesgenerated_108.dat".
 */
using System.Collections.Generic;
using Assets.BrareNia.Storage;
using Assets.Sudoku.Sudoku.Classic.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Storage
{
    public class SudokuGeneratedStorage : ApplicationDataPathGenericStorage<Dictionary<Grading, LinkedList<Puzzle>>>
    {
        public SudokuGeneratedStorage(IStorage storage) : base("puzzlesgenerated_108.dat", storage)
        {
        }
    }
}
