/*
 * Holds a generated puzzle, its solution, its grading and its seed, with -1 as the seed when none
 * is given. The arrays are kept by reference, so SudokuGenerator's later reveal of extra cells
 * changes GeneratedPuzzle in the returned object. The two-array constructor leaves Difficulty at
 * its enum default.
 */
namespace Assets.Sudoku.Sudoku.Generator
{
    using Assets.Sudoku.Sudoku.Solver.Data;
    public class SudokuResult
    {
        
        public SudokuResult(int[] generatedPuzzle, int[] puzzleSolution, Grading difficulty, int seed = -1) {
            this.GeneratedPuzzle = generatedPuzzle;
            this.PuzzleSolution = puzzleSolution;
            this.Seed = seed;
            this.Difficulty = difficulty;
        }

        public SudokuResult(int[] generatedPuzzle, int[] puzzleSolution) {
            this.GeneratedPuzzle = generatedPuzzle;
            this.PuzzleSolution = puzzleSolution;
            Seed = -1;
        }

        public SudokuResult(int[] generatedPuzzle, int[] puzzleSolution,Grading difficulty) {
            this.GeneratedPuzzle = generatedPuzzle;
            this.PuzzleSolution = puzzleSolution;            
            this.Difficulty = difficulty;
            Seed = -1;
        }

        public int[] GeneratedPuzzle { get; private set; }
        
        public int[] PuzzleSolution { get; private set; }

        public int Seed { get; private set; }

        public Grading Difficulty { get; private set; }
    }
}
