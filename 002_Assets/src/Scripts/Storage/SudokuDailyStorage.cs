/*
 * Persists a date-keyed dictionary of puzzles through the injected IStorage as
 * "dailypuzzles_108.dat".
 */
using System;
using System.Collections.Generic;
using Assets.BrareNia.Storage;
using Assets.Sudoku.Sudoku.Classic.Data;

namespace Assets.Scripts.Storage
{
    public class SudokuDailyStorage : ApplicationDataPathGenericStorage<Dictionary<DateTime, Puzzle>>
    {
        public SudokuDailyStorage(IStorage storage) : base("dailypuzzles_108.dat", storage)
        {
        }
    }
}
