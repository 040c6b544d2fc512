/*
 * Loads a grading-to-puzzle-list dictionary through TextAssetJsonStorage from the "Data/Sudokus/"
 * path, without an injected IStorage.
 */
using System.Collections.Generic;
using Assets.BrareNia.Storage;
using Assets.Sudoku.Sudoku.Classic.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Storage
{
    public class SudokuDefaultStorage : TextAssetJsonStorage<Dictionary<Grading, LinkedList<Puzzle>>>
    {
        private const string FilePath = "Data/Sudokus/";

        public SudokuDefaultStorage() : base(FilePath)
        {
        }
    }
}
