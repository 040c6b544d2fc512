/*
 * Difficulty levels with values from VeryEasy at 0 to Diabolic at 5.
 */
namespace Assets.Sudoku.Sudoku.Solver.Data
{
    public enum Grading
    {
        VeryEasy,
        Easy,
        Moderate,
        Hard,
        Expert,
        Diabolic
    }
}
