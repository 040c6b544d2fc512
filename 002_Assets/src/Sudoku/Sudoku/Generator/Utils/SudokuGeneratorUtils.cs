/*
 * Picks a random Symmetry from all enum values, using a generator seeded with the current
 * millisecond (0–999). Drawing Random maps to None, so None has two chances of being chosen.
 */
namespace Assets.Sudoku.Sudoku.Generator.Utils {
    using Assets.BrareNia.Core;
    using System;
    public static class SudokuGeneratorUtils
    {
        static IoRandom Random = new IoRandom(DateTime.Now.Millisecond);
        public static Symmetry RandomSymmetryValue () {
            var possibleSymmetryValues = Enum.GetValues(typeof(Symmetry));
            var chosenSymmetry = (Symmetry)possibleSymmetryValues.GetValue(Random.Next(possibleSymmetryValues.Length));
            return chosenSymmetry == Symmetry.Random ? Symmetry.None : chosenSymmetry;
        }
    }
}
