namespace Assets.Sudoku.Sudoku.Solver.Data
{
    /// <summary>
    /// A cell's row and column.
    /// </summary>
    public class Pair
    {
        public Pair(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; set; }

        public int Column { get; set; }
    }
}
