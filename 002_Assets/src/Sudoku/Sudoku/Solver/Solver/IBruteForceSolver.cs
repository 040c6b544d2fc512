/*
 * Solves a puzzle given as an int array and returns an int result.
 */
namespace Assets.Sudoku.Sudoku.Solver.Solver
{
    public interface IBruteForceSolver
    {
        int Solve(int[] puzzle);
    }
}
