using System.Collections.Generic;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
    /// <summary>
    /// A naked single is a single candidate in a given cell that needs to be resolved, i.e
    /// '1=>2' -> where the only possible candidates for the cell defined by rowIndex = 1, 
    /// columnIndex = 2 is 'one' -> which implies the actual single!
    /// </summary>
    public class NakedSingles : LogicStrategy
    {
        private const string StrategyName = "Naked Singles";
        private const int Score = 40;

        public NakedSingles(int dimension) : base(dimension)
        {
        }

        protected override bool ApplyToCell(int[][] puzzle, int boxX, int boxY, int rowIndex, int colIndex)
        {
            if (puzzle[colIndex][rowIndex] == 0 && Candidates.Count(rowIndex, colIndex) == 1)
            {
                var single = Candidates.GetFirst(rowIndex, colIndex);

                var locations = new List<Data.Pair>();
                locations.Add(new Data.Pair(rowIndex, colIndex));

                SetValuesAndLocations(new[] { single }, locations);

                SingleFound(puzzle, rowIndex, colIndex, single);

                Hint = "A single value is left to fill in the cell at row " + (rowIndex + 1) + ", column " + (colIndex + 1) + ", as all other values\nare contained in intersecting rows, columns or the box itself";

                return true;
            }
            return false;
        }

        public override string GetName()
        {
            return StrategyName;
        }

        public override int GetScore()
        {
            return Score;
        }
    }
}
