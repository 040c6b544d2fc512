/*
 * The engine and strategy tests use three board forms, and the Columns overloads convert between
 * them: a [row, column] board is first flattened row by row, then a flat board is read into the
 * jagged [column][row] layout. For example, the cell at row 1 and column 2 sits at flat index 11
 * and ends up in columns[2][1].
 */
using System.Linq;

namespace Assets.Tests.Sudoku
{
    /// <summary>
    /// Board helpers for the engine tests: text grids (row by row, '.' for empty) and the engine's [column][row] layout.
    /// </summary>
    public static class Grids
    {
        public const string Puzzle = "53..7....6..195....98....6.8...6...34..8.3..17...2...6.6....28....419..5....8..79";
        public const string Solution = "534678912672195348198342567859761423426853791713924856961537284287419635345286179";

        public static int[] Parse(string text)
        {
            // Any character other than '.' becomes c - '0', so '5' gives 5 and '.' gives 0; the
            // length is not checked.
            return text.Select(c => c == '.' ? 0 : c - '0').ToArray();
        }

        public static int[][] Columns(int[] board)
        {
            var columns = new int[9][];
            for (var column = 0; column < 9; column++)
            {
                columns[column] = new int[9];
                for (var row = 0; row < 9; row++)
                {
                    columns[column][row] = board[row * 9 + column];
                }
            }
            return columns;
        }

        public static int[][] Columns(int[,] board)
        {
            var flat = new int[81];
            for (var i = 0; i < 81; i++)
            {
                // i / 9 is the row and i % 9 the column, e.g. i = 11 reads board[1, 2].
                flat[i] = board[i / 9, i % 9];
            }
            return Columns(flat);
        }
    }
}
