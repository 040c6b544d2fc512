/*
 * The strategy tests build their candidate patterns with a few calls, and their arguments follow a
 * fixed order. Candidates take digit, row, column in Add, Remove and Contains, and row, column in
 * Clear, Count and GetAsArray. The board they are applied to is indexed [column][row]. A cell left
 * untouched counts 9 candidates.
 */
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Sudoku.Sudoku.Solver.Strategy;
using Xunit;

namespace Assets.Tests.Sudoku
{
    /// <summary>
    /// Each strategy family on an empty board whose candidates are set by hand: it removes what it should and no more.
    /// </summary>
    public class StrategyTests
    {
        private static int[][] EmptyBoard()
        {
            return Grids.Columns(new int[81]);
        }

        private static Candidates Full()
        {
            return new Candidates(3, false);
        }

        /// <summary>
        /// Clears the cell first, so afterwards it holds exactly the listed digits.
        /// </summary>
        private static void Keep(Candidates candidates, int row, int column, params int[] digits)
        {
            candidates.Clear(row, column);
            foreach (var digit in digits)
            {
                candidates.Add(digit, row, column);
            }
        }

        [Fact]
        public void SinglesPlaceTheDigitAndClearItFromItsRegionsOnly()
        {
            var board = EmptyBoard();
            var candidates = Full();
            // With 5 as the only candidate at row 0, column 0, NakedSingles places it and removes
            // 5 from row 0, column 0 and box 0 ((2, 2) lies in box 0), but not from (4, 4); (0, 8)
            // drops from 9 to 8 candidates.
            Keep(candidates, 0, 0, 5);
            Assert.True(new NakedSingles(3).Apply(board, candidates));
            Assert.Equal(5, board[0][0]);
            Assert.False(candidates.Contains(5, 0, 8));
            Assert.False(candidates.Contains(5, 8, 0));
            Assert.False(candidates.Contains(5, 2, 2));
            Assert.True(candidates.Contains(5, 4, 4));
            Assert.Equal(8, candidates.Count(0, 8));

            board = EmptyBoard();
            candidates = Full();
            for (var i = 0; i < 9; i++)
            {
                // i runs over box 0, as row i / 3 and column i % 3; skipping i = 4, which is cell
                // (1, 1), leaves 7 in that one place of the box.
                if (i != 4) candidates.Remove(7, i / 3, i % 3);
            }
            Assert.True(new HiddenSingles(3).Apply(board, candidates));
            Assert.Equal(7, board[1][1]);
            Assert.False(candidates.Contains(7, 1, 5));
            Assert.True(candidates.Contains(7, 4, 4));

            board = Grids.Columns(Grids.Parse(Grids.Solution));
            // board[3][0] is column 3 of row 0, whose digit in Solution is 6; it is the only empty
            // cell.
            board[3][0] = 0;
            Assert.True(new SimpleSingles(3).Apply(board, Full()));
            Assert.Equal(6, board[3][0]);
        }

        [Fact]
        public void LockedCandidatesClearTheRestOfTheLine()
        {
            var candidates = Full();
            // Digit 4 in box 0 only at row 1, columns 0 and 2.
            for (var column = 0; column < 3; column++)
            {
                candidates.Remove(4, 0, column);
                candidates.Remove(4, 2, column);
            }
            // Digit 4 is now kept in box 0 only at row 1, columns 0 and 2, so within box 0 it is
            // locked to row 1.
            candidates.Remove(4, 1, 1);

            Assert.True(new LockedCandidates(3).Apply(EmptyBoard(), candidates));
            for (var column = 3; column < 9; column++)
            {
                Assert.False(candidates.Contains(4, 1, column));
            }
            Assert.True(candidates.Contains(4, 1, 0));
            Assert.True(candidates.Contains(4, 1, 2));
            // Digits other than 4, and 4 in other rows, must not be touched.
            Assert.True(candidates.Contains(4, 0, 3));
            Assert.True(candidates.Contains(3, 1, 5));
        }

        [Fact]
        public void SubsetsClearTheirDigitsOrTheOthers()
        {
            var candidates = Full();
            Keep(candidates, 0, 0, 2, 5);
            Keep(candidates, 0, 4, 2, 5);
            // Cells (0, 0) and (0, 4) share only row 0, so the pair {2, 5} is cleared from the
            // rest of that row, e.g. (0, 8) keeps 7 candidates. Column 0 keeps both digits, as (1,
            // 0) still holding 2 shows.
            Assert.True(new NakedSubset(3, 2).Apply(EmptyBoard(), candidates));
            Assert.False(candidates.Contains(2, 0, 1));
            Assert.False(candidates.Contains(5, 0, 8));
            Assert.Equal(7, candidates.Count(0, 8));
            Assert.Equal(new[] { 2, 5 }, candidates.GetAsArray(0, 4));
            Assert.True(candidates.Contains(2, 1, 0));

            candidates = Full();
            for (var column = 0; column < 9; column++)
            {
                if (column == 0 || column == 4) continue;
                // Digits 3 and 7 are left in row 0 only at columns 0 and 4, making a hidden pair;
                // the other digits are then cleared from those two cells, while (1, 0) stays at 9
                // candidates.
                candidates.Remove(3, 0, column);
                candidates.Remove(7, 0, column);
            }
            Assert.True(new HiddenSubset(3, 2).Apply(EmptyBoard(), candidates));
            Assert.Equal(new[] { 3, 7 }, candidates.GetAsArray(0, 0));
            Assert.Equal(new[] { 3, 7 }, candidates.GetAsArray(0, 4));
            Assert.Equal(7, candidates.Count(0, 1));
            Assert.Equal(9, candidates.Count(1, 0));
        }

        [Fact]
        public void FishClearTheirDigitFromTheCoveredColumns()
        {
            // Digit 1 in rows 0, 3 and 6 only in columns {0,3}, {3,6} and {0,6}: a swordfish, and no x-wing.
            var swordfish = Full();
            // Row i * 3 keeps digit 1 only in the two columns lines[i] lists, so rows 0, 3 and 6
            // cover columns 0, 3 and 6 between them.
            var lines = new[] { new[] { 0, 3 }, new[] { 3, 6 }, new[] { 0, 6 } };
            for (var i = 0; i < 3; i++)
            {
                for (var column = 0; column < 9; column++)
                {
                    if (column != lines[i][0] && column != lines[i][1]) swordfish.Remove(1, i * 3, column);
                }
            }
            // No two rows share the same pair of columns, so XWing must find nothing on this
            // pattern while Swordfish does.
            Assert.False(new XWing(3).Apply(EmptyBoard(), swordfish));
            Assert.True(new Swordfish(3).Apply(EmptyBoard(), swordfish));
            for (var row = 0; row < 9; row++)
            {
                if (row % 3 == 0) continue;
                Assert.False(swordfish.Contains(1, row, 0));
                Assert.False(swordfish.Contains(1, row, 3));
                Assert.False(swordfish.Contains(1, row, 6));
                // Column 4 is outside the three covered columns and keeps digit 1 in every row.
                Assert.True(swordfish.Contains(1, row, 4));
            }
            Assert.True(swordfish.Contains(1, 0, 0));
            Assert.True(swordfish.Contains(1, 3, 6));
            Assert.True(swordfish.Contains(1, 6, 0));

            // Digit 8 only in columns 2 and 7 of rows 1 and 5: an x-wing.
            var xwing = Full();
            foreach (var row in new[] { 1, 5 })
            {
                for (var column = 0; column < 9; column++)
                {
                    if (column != 2 && column != 7) xwing.Remove(8, row, column);
                }
            }
            // 8 is removed from columns 2 and 7 in every row but 1 and 5; the four corner cells
            // and the other columns keep it.
            Assert.True(new XWing(3).Apply(EmptyBoard(), xwing));
            Assert.False(xwing.Contains(8, 0, 2));
            Assert.False(xwing.Contains(8, 8, 7));
            Assert.True(xwing.Contains(8, 1, 2));
            Assert.True(xwing.Contains(8, 5, 7));
            Assert.True(xwing.Contains(8, 0, 3));
        }
    }
}
