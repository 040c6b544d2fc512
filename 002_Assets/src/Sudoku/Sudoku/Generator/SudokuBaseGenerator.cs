/*
 * Abstract base for puzzle generators, holding the solvers, the iteration limit and the board
 * sizes shared by implementations. Unit and Grid are derived in the constructor: dimension 3 gives
 * Unit 9 cells per row and Grid 81 cells. Seed starts at -1, and GetGeneratorSeed returns whatever
 * value a subclass last stored.
 */
namespace Assets.Sudoku.Sudoku.Generator {
    using Assets.BrareNia.Threading;
    using Assets.Sudoku.Sudoku.Generator.Utils;
    using Assets.Sudoku.Sudoku.Solver.Data;
    using Assets.Sudoku.Sudoku.Solver.Solver;

    public abstract class SudokuBaseGenerator {
        public static readonly int MaxIterationsDefault = 20;

        public IBruteForceSolver BruteForceSolver { get; set; }
        public LogicSolver LogicSolver { get; set; }
        public int MaxIterations { get; set; }
        public int Dimension { get; set; }

        protected SudokuBaseGenerator(int dimension, int maxIterations) {
            this.Dimension = dimension;
            this.MaxIterations = maxIterations;
            this.BruteForceSolver = null;
            this.Unit = dimension * dimension;
            this.Grid = Unit * Unit;
        }

        public abstract SudokuResult CreateNew(Grading grading, Symmetry symmetry, CancellationTokenSlim cancelToken = null);
        public abstract SudokuResult CreateNew(Grading grading, Symmetry symmetry, int seed, CancellationTokenSlim cancelToken = null);

        protected int Unit, Grid;

        protected int Seed = -1;
        public int GetGeneratorSeed() {
            return Seed;
        }
    }
}
