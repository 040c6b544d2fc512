/*
 * The engine tests compare the engine's parts with each other. The factory's puzzles are checked
 * against their stored solutions, the DLX brute-force solver and the logic solver's grading. Fixed
 * seeds make the generated puzzles repeatable, and the other tests cover solution counting, hints
 * and cancellation on the fixed text grids from Grids.
 */
using Assets.BrareNia.Threading;
using Assets.Sudoku.Sudoku.Classic;
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Sudoku.Sudoku.Solver.Solver;
using Assets.Sudoku.Sudoku.Solver.Util;
using Xunit;

namespace Assets.Tests.Sudoku
{
    public class PuzzleEngineTests
    {
        [Theory]
        [InlineData(Grading.VeryEasy)]
        [InlineData(Grading.Easy)]
        [InlineData(Grading.Moderate)]
        [InlineData(Grading.Hard)]
        [InlineData(Grading.Expert)]
        [InlineData(Grading.Diabolic)]
        public void GeneratesAPuzzleOfEachGrading(Grading grading)
        {
            // The seed a new puzzle draws comes from this thread's generator, which earlier tests on the thread moved.
            Algorithms.ChangeRandom(20261218);
            var puzzle = new SudokuFactory().GetSudokuByDifficulty(grading, new CancellationTokenSlim());

            Assert.Equal(grading, puzzle.Difficulty);
            var board = new int[81];
            for (var i = 0; i < 81; i++)
            {
                var given = puzzle.Board[i / 9, i % 9];
                // Each given must be empty (0) or equal to the stored solution's digit in that
                // cell.
                Assert.True(given == 0 || given == puzzle.Solution[i / 9, i % 9]);
                board[i] = given;
            }
            // Solve fills the flat board in place, so after a unique result the board must equal
            // the factory's stored solution cell by cell.
            Assert.Equal(SudokuSolverConstants.UniqueSolution, new DlxSolver(3, 2).Solve(board));
            for (var i = 0; i < 81; i++)
            {
                Assert.Equal(puzzle.Solution[i / 9, i % 9], board[i]);
            }

            var logic = new LogicSolver(3);
            // The logic solver takes the [column][row] layout, and its grading is read from the
            // same instance after Solve.
            Assert.Equal(1, logic.Solve(Grids.Columns(puzzle.Board)));
            // Easy, Moderate and Expert open extra cells after grading, which may make them easier.
            if (grading == Grading.VeryEasy || grading == Grading.Hard || grading == Grading.Diabolic)
            {
                Assert.Equal(grading, logic.GetGrading());
            }
            else
            {
                Assert.True(logic.GetGrading() <= grading);
            }
        }

        [Fact]
        public void TheSameSeedGivesTheSamePuzzle()
        {
            var factory = new SudokuFactory();
            var first = factory.GetSudokuByDifficultyAndSeed(Grading.Moderate, 20261218);
            var second = factory.GetSudokuByDifficultyAndSeed(Grading.Moderate, 20261218);
            // The same grading and seed must give the same board on two calls.
            Assert.Equal(first.PrettyBoardString, second.PrettyBoardString);

            var unseeded = factory.GetSudokuByDifficulty(Grading.Easy);
            // The Seed an unseeded puzzle records, cast to int, must rebuild both its board and
            // its solution.
            var remade = factory.GetSudokuByDifficultyAndSeed(Grading.Easy, (int)unseeded.Seed);
            Assert.Equal(unseeded.PrettyBoardString, remade.PrettyBoardString);
            Assert.Equal(unseeded.PrettySolutionString, remade.PrettySolutionString);
        }

        [Fact]
        public void BruteForceTellsNoneOneAndSeveralSolutions()
        {
            var solver = new DlxSolver(3, 2);

            var clash = Grids.Parse(Grids.Puzzle);
            // Row 0 already holds a 5 in column 0, so a 5 in column 2 repeats it.
            clash[2] = 5;
            Assert.Equal(SudokuSolverConstants.NoSolution, solver.Solve(clash));

            var noCompletion = Grids.Parse(Grids.Puzzle);
            // A 1 in column 2 repeats no digit in its row, column or box, but the puzzle's only
            // solution has 4 there, so no completion exists.
            noCompletion[2] = 1;
            Assert.Equal(SudokuSolverConstants.NoSolution, solver.Solve(noCompletion));

            var puzzle = Grids.Parse(Grids.Puzzle);
            Assert.Equal(SudokuSolverConstants.UniqueSolution, solver.Solve(puzzle));
            Assert.Equal(Grids.Parse(Grids.Solution), puzzle);

            // An all-empty board has many completions.
            Assert.Equal(SudokuSolverConstants.MultipleSolutions, solver.Solve(new int[81]));
        }

        [Fact]
        public void HintNamesTheNextStepAndNoneOnASolvedGrid()
        {
            var board = Grids.Parse(Grids.Solution);
            // Index 40 is row 4, column 4 (40 / 9 and 40 % 9), the only empty cell, so the hint
            // must name that cell.
            board[40] = 0;
            var hint = new LogicSolver(3).GetHint(Grids.Columns(board));
            Assert.Equal("Simple Singles", hint.StrategyName);
            Assert.Equal(4, hint.Locations[0].Row);
            Assert.Equal(4, hint.Locations[0].Column);

            Assert.Null(new LogicSolver(3).GetHint(Grids.Columns(Grids.Parse(Grids.Solution))));
        }

        [Fact]
        public void ACancelledTokenGivesNoPuzzle()
        {
            var token = new CancellationTokenSlim();
            token.Cancel();
            Assert.Null(new SudokuFactory().GetSudokuByDifficulty(Grading.Diabolic, token));
        }
    }
}
