/*
 * Tuning values for the unchecked clue removal and the grading clue-adding loop in
 * SudokuGenerator.
 */
namespace Assets.Sudoku.Sudoku.Generator
{
    public static class SudokuGeneratorConstants
    {
        public static readonly int RemoveWithoutSolvingCount = 4;
        public static readonly int MaxGradingIter = 5;
    }
}
