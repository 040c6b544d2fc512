/*
 * Solver outcomes with explicit values from -1 to 2, the same as the integer codes in
 * SudokuSolverConstants.
 */
namespace Assets.Sudoku.Sudoku.Solver.Data
{
    public enum SolverState
    {
        InvalidPuzzle = -1,

        NoSolution = 0,

        UniqueSolution = 1,

        MultipleSolutions = 2,
    }
}
