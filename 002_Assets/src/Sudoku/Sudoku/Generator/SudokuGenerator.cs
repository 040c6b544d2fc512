/*
 * Generates a Sudoku puzzle of a requested grading in two stages. GenerateFilledBoard fills cells
 * in shuffled order until the brute-force solver reports a unique solution. FromFilledBoard then
 * removes clues, singly or in symmetric pairs, while uniqueness holds, and uses LogicSolver to
 * grade the result and add clues back if needed. GenerateSudoku repeats this up to MaxIterations
 * times, then reveals extra cells for easier gradings. The scratch arrays are created by
 * InitArrays per call and nulled by ResetStates, so calls must not overlap on one instance.
 */
namespace Assets.Sudoku.Sudoku.Generator {
    using Assets.BrareNia.Core;
    using Assets.BrareNia.Threading;
    using Assets.Sudoku.Sudoku.Generator.Utils;
    using Assets.Sudoku.Sudoku.Solver.Data;
    using Assets.Sudoku.Sudoku.Solver.Util;
    using System;
    using System.Linq;

    public class SudokuGenerator : SudokuBaseGenerator {
        /// <summary>
        /// Holds the solved grid. EditClues restores clues from it, so it must stay set until
        /// FromFilledBoard finishes.
        /// </summary>
        int[] _fullBoard;
        /// <summary>
        /// Cell indices 0..Grid-1, reshuffled in place to set both the fill order and the removal
        /// order.
        /// </summary>
        int[] _boardPositions;
        /// <summary>
        /// Scratch copy handed to the brute-force solver, so the board being built is not passed to
        /// it directly.
        /// </summary>
        int[] _solverInput;
        /// <summary>
        /// Creates a new sudoku generator of a given size and maximum iterations
        /// </summary>
        /// <param name="dimension">Size. Usually 3x3</param>
        /// <param name="maxIterations">Maximum iterations</param>
        public SudokuGenerator(int dimension, int maxIterations) : base(dimension, maxIterations) {
            Seed = -1;
        }

        public override SudokuResult CreateNew(Grading grading, Symmetry symmetry, CancellationTokenSlim cancelToken = null) {
            // The new seed is stored before generation so that the SudokuResult carries it and
            // ShowMoreCellFromPuzzle can seed its IoRandom from it.
            Seed = Algorithms.GenerateNewSeedAndResetRandom();
            return GenerateSudoku(grading, symmetry,cancelToken);
        }

        public override SudokuResult CreateNew(Grading grading, Symmetry symmetry,int seed, CancellationTokenSlim cancelToken = null) {
            Seed = seed;
            // The seed is stored and passed to Algorithms.ChangeRandom before generating, and the
            // result reports this same seed.
            Algorithms.ChangeRandom(seed);
            return GenerateSudoku(grading, symmetry, cancelToken);
        }

        SudokuResult GenerateSudoku(Grading grading, Symmetry symmetry, CancellationTokenSlim cancelToken = null) {
            // Arrays are created once per call, not once per iteration; each iteration reshuffles
            // _boardPositions instead.
            InitArrays();
            var finalSymmetryValue = symmetry;
            // Random is resolved once here because GetClueCount and the symmetry helpers have no
            // case for it.
            if(symmetry == Symmetry.Random) {
                finalSymmetryValue = SudokuGeneratorUtils.RandomSymmetryValue();
            }
            for (int i = 0; i < MaxIterations; i++) {
                if (cancelToken != null){
                    if (cancelToken.IsCancellationRequested) {
                        return null;
                    }
                }
                int[] filledBoard = GenerateFilledBoard();
                // A null board means every slot was counted ready without reaching a unique
                // solution, so the next iteration starts over.
                if (filledBoard == null) {
                    continue;
                }
                int[] minimalBoard = FromFilledBoard(filledBoard, grading, finalSymmetryValue);
                if (minimalBoard == null) {
                    continue;
                }
                // ResetStates nulls the fields, but the filledBoard array held by the result is
                // unaffected.
                ResetStates();
                var generatedPuzzle = new SudokuResult(minimalBoard, filledBoard, grading, Seed);

                // Reveal passes per grading: VeryEasy 9 rows, Easy 5, Moderate 2, Expert 1; any
                // other grading gets none. Each pass reveals at most one cell.
                if (grading == Grading.VeryEasy) {
                    ShowMoreCellFromPuzzle(generatedPuzzle, 9);
                }
                if(grading == Grading.Easy) {
                    ShowMoreCellFromPuzzle(generatedPuzzle, 5);
                }
                if (grading == Grading.Moderate) {
                    ShowMoreCellFromPuzzle(generatedPuzzle, 2);
                }
                if (grading == Grading.Expert) {
                    ShowMoreCellFromPuzzle(generatedPuzzle, 1);
                }

                return generatedPuzzle;
            }

            // All MaxIterations attempts failed. SudokuFactory responds to null by calling again.
            ResetStates();
            return null;
        }


        /// <summary>
        /// Picks numberOfRows distinct rows and reveals one random empty cell in each by copying it
        /// from the solution, changing the result's GeneratedPuzzle array in place. The IoRandom is
        /// built from the puzzle's seed rather than from the generator's shared random. A row with
        /// no empty cell is left unchanged.
        /// </summary>
        void ShowMoreCellFromPuzzle(SudokuResult puzzle, int numberOfRows) {
            var rng = new IoRandom(puzzle.Seed);
            var rows = Enumerable.Range(0, 9).ToList();
            for(var i = 0; i < numberOfRows; ++i) {
                var chosenRow = rows.ElementAt(rng.Next(0, rows.Count));
                rows.Remove(chosenRow);
                // Row r covers flat indices r*9 to r*9+8; for example, row 2 covers 18..26.
                var startPosition = chosenRow * 9;
                var list = Enumerable.Range(startPosition, 9).ToList();
                while(list.Count > 0) {
                    var chosenIndex = rng.Next(0, list.Count);
                    var position = list.ElementAt(chosenIndex);
                    list.Remove(position);
                    if(puzzle.GeneratedPuzzle[position] == 0) {
                        puzzle.GeneratedPuzzle[position] = puzzle.PuzzleSolution[position];
                        break;
                    }
                }
            }
        }

        void InitArrays() {
            _boardPositions = new int[Grid];
            for (int i = 0; i < Grid; i++) {
                _boardPositions[i] = i;
            }
            _fullBoard = new int[Grid];
            _solverInput = new int[Grid];
        }

        /// <summary>
        /// Also restores the logic solver's grading cap to Diabolic, undoing the cap that
        /// FromFilledBoard set.
        /// </summary>
        void ResetStates() {
            _boardPositions = null;
            _solverInput = null;
            _fullBoard = null;
            LogicSolver.SetMaxGradingLevel(Grading.Diabolic);
        }

        /// <summary>
        /// Walks _boardPositions cyclically, starting at index 1 because index is advanced before
        /// use. Each cell's remaining candidates are tried in random order. Multiple solutions
        /// keeps the digit, removes it from the cell's regions and counts the slot as ready. A
        /// unique solution copies the solver's board into _fullBoard and returns it. No solution
        /// clears the cell and tries the next candidate. Returns null once Grid slots are counted
        /// ready.
        /// </summary>
        int[] GenerateFilledBoard() {
            Algorithms.Shuffle(_boardPositions);
            Candidates candidates = new Candidates(Dimension,false);
            int[] board = new int[Grid];

            int readySlots = 0;
            int index = 0;
            while (readySlots < Grid) {
                index = (index + 1) % _boardPositions.Length;
                int position = _boardPositions[index];
                int currentRow = GetRow(position);
                int currentColumn = GetColumn(position);
                int[] possibleCandidates = candidates.GetAsArray(currentRow, currentColumn);
                Algorithms.Shuffle(possibleCandidates);
                for (int i = 0; i < possibleCandidates.Length; i++) {
                    board[position] = possibleCandidates[i];
                    // The board is copied on each attempt because the solver works on
                    // _solverInput, and after a unique result that array is what becomes
                    // _fullBoard.
                    Array.Copy(board, 0, _solverInput, 0, board.Length);                    
                    int solverResult = BruteForceSolver.Solve(_solverInput);

                    if (solverResult == SudokuSolverConstants.MultipleSolutions) {
                        /*
                         * Board has multiple solutions :(
                         * We need to remove the candidate and clear its slot
                         */
                        candidates.RemoveFromAllRegions(possibleCandidates[i], currentRow, currentColumn);
                        candidates.Clear(currentRow, currentColumn);
                        readySlots++;
                        break;
                    } else if (solverResult == SudokuSolverConstants.UniqueSolution) {
                        /*
                         * Candidate works, we can use this to generate the puzzle
                         */
                        Array.Copy(_solverInput, 0, _fullBoard, 0, _solverInput.Length);
                        return _fullBoard;
                    } else {
                        /*
                         * Solver returned 0 (no solutions for current board)
                         * Let's clear the slot and try the next candidate
                         */
                        board[position] = 0;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes clues from a copy of the filled board, then tries to match the requested
        /// grading. First, RemoveWithoutSolvingCount cells are cleared without checks: 4 single
        /// cells with no symmetry, or 2 pairs with a two-cell symmetry. Then each remaining
        /// unprocessed position is cleared and restored if the solver finds multiple solutions.
        /// Returns null when the board grades easier than requested, or when no clue added back
        /// reaches the grading.
        /// </summary>
        int[] FromFilledBoard(int[] board, Grading grading, Symmetry symmetry) {
            int[] minimalBoard = new int[board.Length];
            Array.Copy(board, 0, minimalBoard, 0, board.Length);
            Algorithms.Shuffle(_boardPositions);
            bool[] isProcessedPosition = new bool[board.Length];

            int clueCount = GetClueCount(symmetry);
            int clueIndex = 0;
            int removedCount = 0;

            while (removedCount < SudokuGeneratorConstants.RemoveWithoutSolvingCount) {
                int[] positions = EditClues(symmetry, minimalBoard, _boardPositions[clueIndex], true);
                UpdateProcessedPositions(isProcessedPosition, positions);

                clueIndex++;
                removedCount += clueCount;
            }

            // clueIndex continues from where the unchecked phase stopped. Partners already cleared
            // as part of a pair are skipped.
            for (; clueIndex < _boardPositions.Length; clueIndex++) {
                if (isProcessedPosition[_boardPositions[clueIndex]]) {
                    continue;
                }
                int[] positions = EditClues(symmetry, minimalBoard, _boardPositions[clueIndex], true);
                UpdateProcessedPositions(isProcessedPosition, positions);

                Array.Copy(minimalBoard, 0, _solverInput, 0, minimalBoard.Length);
                int solverResult = BruteForceSolver.Solve(_solverInput);

                // Only multiple solutions undo the removal, since removing clues from a solved
                // grid still leaves that grid as a solution.
                if (solverResult == SudokuSolverConstants.MultipleSolutions) {
                    EditClues(symmetry, minimalBoard, _boardPositions[clueIndex], false);
                }
            }

            int[][] logicBoard = Algorithms.FromIntArrayBoard(minimalBoard, Unit);
            // The cap is set to the requested grading before solving, and ResetStates later raises
            // it back to Diabolic.
            LogicSolver.SetMaxGradingLevel(grading);
            int logicSolverResult = LogicSolver.Solve(logicBoard);
            // A result easier than requested is discarded because the loop below only adds clues
            // back. Harder or unsolved boards fall through to that loop.
            if (logicSolverResult == 1) {
                if (LogicSolver.GetGrading() == grading) {
                    return minimalBoard;
                } else if (LogicSolver.GetGrading().CompareTo(grading) < 0) {
                    return null;
                }
            }

            for (int i = 0; i < isProcessedPosition.Length; i++) {
                isProcessedPosition[i] = false;
            }
            // Walks the same shuffled order, with i counting clue groups added back, and stops at
            // MaxGradingIter (5). Each empty unprocessed position gets its clue and any symmetric
            // partner restored from _fullBoard, then the board is regraded. The first exact match
            // is returned, and added clues stay in place for later regrades.
            for (int i = 0, it = 0; it < _boardPositions.Length && i < SudokuGeneratorConstants.MaxGradingIter; it++) {
                if (minimalBoard[_boardPositions[it]] == 0 && !isProcessedPosition[_boardPositions[it]]) {
                    int[] positions = EditClues(symmetry, minimalBoard, _boardPositions[it], false);
                    for (int j = 0; j < positions.Length; j++) {
                        isProcessedPosition[positions[j]] = true;
                    }
                    logicBoard = Algorithms.FromIntArrayBoard(minimalBoard, Unit);

                    int gradingResult = LogicSolver.Solve(logicBoard);
                    if (gradingResult == 1 && LogicSolver.GetGrading() == grading) {
                        return minimalBoard;
                    }
                    i++;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects currentPosition and, for two-cell symmetries, its symmetric partner, then
        /// clears them or restores them from _fullBoard. With Rotational180, position 10 (row 1,
        /// column 1) pairs with row 7, column 7, which is 70. The centre cell 40 pairs with itself.
        /// </summary>
        int[] EditClues(Symmetry symmetry, int[] minimalBoard, int currentPosition, bool removeClue) {
            int clueCount = GetClueCount(symmetry);
            int[] positions = new int[clueCount];
            int currentColumn = GetColumn(currentPosition);
            int currentRow = GetRow(currentPosition);
            int clueIndex = 0;
            int position = currentPosition;
            while (clueIndex < positions.Length) {
                positions[clueIndex] = position;
                clueIndex++;
                // The column is passed as x and the row as y, and the helpers' y result is used as
                // the row.
                position = GetPosition(GetSymmetricY(symmetry, currentColumn, currentRow), GetSymmetricX(symmetry, currentColumn, currentRow));
            }

            for (int i = 0; i < positions.Length; i++) {
                if (removeClue) {
                    minimalBoard[positions[i]] = 0;
                } else {
                    minimalBoard[positions[i]] = _fullBoard[positions[i]];
                }
            }
            return positions;
        }

        void UpdateProcessedPositions(bool[] processedPositions, int[] positions) {
            for (int i = 0; i < positions.Length; i++) {
                processedPositions[positions[i]] = true;
            }
        }

        int GetClueCount(Symmetry symmetry) {
            int clueCount = -1;
            switch (symmetry) {
                case Symmetry.None:
                    clueCount = 1;
                    break;
                case Symmetry.Rotational180:
                case Symmetry.VerticalMirroring:
                case Symmetry.HorizontalMirroring:
                case Symmetry.Diagonal:
                case Symmetry.AntiDiagonal:
                    clueCount = 2;
                    break;
            }
            return clueCount;
        }

        /// <summary>
        /// x is the column. Rotational180 and VerticalMirroring give Unit-1-x, HorizontalMirroring
        /// and None keep x, Diagonal takes the row, and AntiDiagonal gives Unit-1-row.
        /// </summary>
        int GetSymmetricX(Symmetry symmetry, int fromPositionX, int fromPositionY) {
            int symmetricX = -1;
            switch (symmetry) {
                case Symmetry.None:
                case Symmetry.HorizontalMirroring:
                    symmetricX = fromPositionX;
                    break;
                case Symmetry.Rotational180:
                case Symmetry.VerticalMirroring:
                    symmetricX = (Unit - 1) - fromPositionX;
                    break;
                case Symmetry.AntiDiagonal:
                    symmetricX = (Unit - 1) - fromPositionY;
                    break;
                case Symmetry.Diagonal:
                    symmetricX = fromPositionY;
                    break;
            }
            return symmetricX;
        }

        /// <summary>
        /// y is the row. Rotational180 and HorizontalMirroring give Unit-1-y, Diagonal takes the
        /// column, and AntiDiagonal gives Unit-1-column. Any value with no case returns -1.
        /// </summary>
        int GetSymmetricY(Symmetry symmetry, int fromPositionX, int fromPositionY) {
            int symmetricY = -1;
            switch (symmetry) {
                case Symmetry.None:
                case Symmetry.VerticalMirroring:
                    symmetricY = fromPositionY;
                    break;
                case Symmetry.Rotational180:
                case Symmetry.HorizontalMirroring:
                    symmetricY = (Unit - 1) - fromPositionY;
                    break;
                case Symmetry.AntiDiagonal:
                    symmetricY = (Unit - 1) - fromPositionX;
                    break;
                case Symmetry.Diagonal:
                    symmetricY = fromPositionX;
                    break;
            }
            return symmetricY;
        }

        /// <summary>
        /// Row-major flat index: row 7, column 7 with Unit 9 gives 70, and GetRow and GetColumn
        /// invert it.
        /// </summary>
        int GetPosition(int row, int column) {
            return row * Unit + column;
        }

        int GetColumn(int arrayPosition) {
            return arrayPosition % Unit;
        }

        int GetRow(int arrayPosition) {
            return arrayPosition / Unit;
        }
    }
}
