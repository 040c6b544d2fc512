namespace Assets.Sudoku.Sudoku.Classic {
    using Assets.BrareNia.Threading;
    using Assets.Sudoku.Sudoku.Classic.Data;
    using Assets.Sudoku.Sudoku.Generator;
    using Assets.Sudoku.Sudoku.Solver.Data;
    using Assets.Sudoku.Sudoku.Solver.Solver;
    using System;

    /// <summary>
    /// Easy factory for creating SuDoKu puzzles
    /// </summary>
    public class SudokuFactory {
        /// <summary>
        /// Board dimention - cannot be changed (3x3)
        /// </summary>
        const int BoardDimention = 3;

        /// <summary>
        /// Maximum number of times to try to generate a puzzle
        /// </summary>
        const int MaxIterations = 5000;

        /// <summary>
        /// Underlying sudoku generator
        /// </summary>
        SudokuBaseGenerator _generator;

        /// <summary>
        /// Creates a new Sudoku factory
        /// </summary>
        public SudokuFactory() {
            var solver = new DlxSolver(BoardDimention, 2);
            var gradingSolver = new LogicSolver(BoardDimention);
            
            this._generator = new SudokuGenerator(BoardDimention, MaxIterations) { BruteForceSolver = solver, LogicSolver = gradingSolver };
        }

        /// <summary>
        /// Gets a sudoku with a give diffifculty
        /// </summary>
        /// <param name="difficulty">Difficulty</param>
        /// <returns>new puzzle; retries until one is generated</returns>
        public Puzzle GetSudokuByDifficulty(Grading difficulty) {
            Puzzle puzzle = null;

            while (puzzle == null) {
                var sudoku = _generator.CreateNew(difficulty, Symmetry.None, null);
                if (sudoku != null) {
                    puzzle = new Puzzle(sudoku.GeneratedPuzzle, sudoku.PuzzleSolution, sudoku.Difficulty,sudoku.Seed);
                }
            }
            return puzzle;
        }

        /// <summary>
        /// Gets a sudoku with a give diffifculty
        /// </summary>
        /// <param name="difficulty">Difficulty</param>
        /// <param name="cancelToken"></param>
        /// <returns>new puzzle or null if cancelled</returns>
        public Puzzle GetSudokuByDifficulty(Grading difficulty, CancellationTokenSlim cancelToken) {
            Puzzle puzzle = null;

            while (puzzle == null) {
                if (cancelToken.IsCancellationRequested) {
                    return null;
                }
                var sudoku = _generator.CreateNew(difficulty, Symmetry.None, cancelToken);
                if (sudoku != null) {
                    puzzle = new Puzzle(sudoku.GeneratedPuzzle, sudoku.PuzzleSolution, sudoku.Difficulty,sudoku.Seed);
                }
            }
            return puzzle;
        }

        /// <summary>
        /// Gets a sudoku with a give diffifculty
        /// </summary>
        /// <param name="difficulty">Difficulty</param>
        /// <param name="seed">seed to use for generating the puzzle</param>
        /// <returns>new puzzle, made from the next seed (which it keeps) when a seed gives none; null if generation fails with an error</returns>
        public Puzzle GetSudokuByDifficultyAndSeed(Grading difficulty, int seed) {
            Puzzle puzzle = null;

            while (puzzle == null) {
                try {
                    var sudoku = _generator.CreateNew(difficulty, Symmetry.None, seed, null);
                    if (sudoku != null) {
                        puzzle = new Puzzle(sudoku.GeneratedPuzzle, sudoku.PuzzleSolution, sudoku.Difficulty, seed);
                    } else {
                        seed++;
                    }
                }catch(Exception e) {
                    UnityEngine.Debug.Log(e);
                    return null;
                }
            }
            return puzzle;
        }

        /// <summary>
        /// Gets a sudoku with a give diffifculty
        /// </summary>
        /// <param name="difficulty">Difficulty</param>
        /// <param name="seed">seed to use for generating the puzzle</param>
        /// <param name="cancelToken"></param>
        /// <returns>new puzzle, made from the next seed (which it keeps) when a seed gives none; null if cancelled or generation fails with an error</returns>
        public Puzzle GetSudokuByDifficultyAndSeed(Grading difficulty, int seed, CancellationTokenSlim cancelToken) {
            Puzzle puzzle = null;

            while (puzzle == null) {
                try {
                    if (cancelToken.IsCancellationRequested) {
                        return null;
                    }
                    var sudoku = _generator.CreateNew(difficulty, Symmetry.None, seed, cancelToken);
                    if (sudoku != null) {
                        puzzle = new Puzzle(sudoku.GeneratedPuzzle, sudoku.PuzzleSolution, sudoku.Difficulty, seed);
                    } else {
                        seed++;
                    }
                }
                catch (Exception e) {
                    UnityEngine.Debug.Log(e);
                    return null;
                }
            }
            return puzzle;
        }

        void ResetGenerator() {
            var solver = new DlxSolver(BoardDimention, 2);
            var gradingSolver = new LogicSolver(BoardDimention);

            this._generator = new SudokuGenerator(BoardDimention, MaxIterations) { BruteForceSolver = solver, LogicSolver = gradingSolver };
        }
    }
}
