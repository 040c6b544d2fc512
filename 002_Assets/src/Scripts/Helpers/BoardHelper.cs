/*
 * Extension methods for 2D arrays used as Sudoku boards, plus time formatting for floats in
 * seconds. The traversal helpers read the array directly and, apart from GetCell and ProcessBoard,
 * assume a 9x9 board with 3x3 squares and do no bounds checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class BoardHelper
    {
        public const int SudokuMaxCollumns = 9;
        public const int SudokuSquareSide = 3;


        /// <summary>
        /// Returns the type's default instead of throwing for a null array or any index outside it.
        /// </summary>
        public static T GetCell<T>(this T[,] obj, int row, int col)
        {
            if (obj == null) return default(T);
            if (row < 0 || col < 0) return default(T);
            if (row >= obj.GetLength(0)) return default(T);
            if (col >= obj.GetLength(1)) return default(T);

            return obj[row, col];
        }

        /// <summary>
        /// Visits cells row by row, passing each cell with its row and column.
        /// </summary>
        public static void ProcessBoard<T>(this T[,] board, Action<T, int, int> processAction)
        {
            var rows = board.GetLength(0);
            var cols = board.GetLength(1);

            for (var rowIdx = 0; rowIdx < rows; rowIdx++)
            {
                for (var colIdx = 0; colIdx < cols; colIdx++)
                {
                    processAction.Invoke(board[rowIdx, colIdx], rowIdx, colIdx);
                }
            }
        }

        public static string TimeToPrettyString(this float time)
        {
            // Example: 125.7 gives 2 minutes and 5 seconds, "02:05"; fractions are truncated, and
            // minutes past 99 simply print more digits.
            var minutes = (int)(time / 60);
            var secondsRaw = (int)(time - (minutes * 60));

            return $"{minutes:D2}:{secondsRaw:D2}";
        }

        public static string TimeToPrettyStringWithMilis(this float time)
        {
            var minutes = (int)(time / 60);
            var seconds = (int)(time - (minutes * 60));
            // Example: 65.5 gives "01:05.500".
            var miliseconds = (int)((time - (int)time) * 1000);

            return $"{minutes:D2}:{seconds:D2}.{miliseconds:D3}";
        }

        public static void ProcessAdjacent<T>(this T[,] board, Action<T, bool> action, int cellRow, int cellCollumn)
        { 
            // Integer division snaps to the square's corner: row 7 gives 7/3*3 = 6, so rows 6 to 8
            // are scanned.
            var rowStart = cellRow/SudokuSquareSide * SudokuSquareSide;
            var colStart = cellCollumn/SudokuSquareSide * SudokuSquareSide;

            for (var y = rowStart; y < rowStart + SudokuSquareSide; y++)
            {
                for (var x = colStart; x < colStart + SudokuSquareSide; x++)
                {
                    if (x == cellCollumn && y == cellRow) continue;

                    // Square cells are passed with true, then the whole column and row with false;
                    // the cell itself is skipped, giving 24 calls, and the four square cells that
                    // share its row or column are visited twice.
                    action.Invoke(board[y, x], true);
                }
            }

            for (var y = 0; y < SudokuMaxCollumns; y++)
            {
                if (y == cellRow) continue;

                action.Invoke(board[y, cellCollumn], false);
            }

            for (var x = 0; x < SudokuMaxCollumns; x++)
            {
                if (x == cellCollumn) continue;

                action.Invoke(board[cellRow, x], false);
            }
        }

        /// <summary>
        /// Each call receives row i, from column 0 to 8, as a lazy sequence that reads the board
        /// only when enumerated.
        /// </summary>
        public static void ProcessLines<T>(this T[,] board, Action<IEnumerable<T>> lineAction)
        {
            for (var i = 0; i < SudokuMaxCollumns; i++)
            {
                lineAction.Invoke(GetCollumnForLine(board, i));
            }
        }

        /// <summary>
        /// Each call receives column i, from row 0 to 8.
        /// </summary>
        public static void ProcessColumns<T>(this T[,] board, Action<IEnumerable<T>> colAction)
        {
            for (var i = 0; i < SudokuMaxCollumns; i++)
            {
                colAction.Invoke(GetLineForCollumn(board, i));
            }
        }

        public static void ProcessSquares<T>(this T[,] board, Action<IEnumerable<T>> squareAction)
        {
            for (var i = 0; i < SudokuMaxCollumns; i++)
            {
                squareAction.Invoke(GetSquare(board, i));
            }
        }

        /// <summary>
        /// Squares are numbered left to right, top to bottom: square 5 gives colStart 15%9 = 6 and
        /// rowStart 5/3*3 = 3, so rows 3 to 5 and columns 6 to 8.
        /// </summary>
        private static IEnumerable<T> GetSquare<T>(T[,] board, int square)
        {
            var colStart = square*BoardHelper.SudokuSquareSide%BoardHelper.SudokuMaxCollumns;
            var rowStart = square/BoardHelper.SudokuSquareSide;
            rowStart = rowStart*BoardHelper.SudokuSquareSide;

            for (var row = 0; row < BoardHelper.SudokuSquareSide; row++)
            {
                for (var col = 0; col < BoardHelper.SudokuSquareSide; col++)
                {
                    yield return board[rowStart + row, colStart + col];
                }
            }

        }

        private static IEnumerable<T> GetLineForCollumn<T>(T[,] board, int colIndex)
        {
            for (var i = 0; i < SudokuMaxCollumns; i++)
            {
                yield return board[i, colIndex];
            }
        }

        private static IEnumerable<T> GetCollumnForLine<T>(T[,] board, int lineIndex)
        {
            for (var i = 0; i < SudokuMaxCollumns; i++)
            {
                yield return board[lineIndex, i];
            }
        }
    }
}
