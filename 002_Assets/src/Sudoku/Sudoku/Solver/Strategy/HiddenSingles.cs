using System.Collections.Generic;
using System.Linq;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
    /// <summary>
    /// Hidden Single Strategy means we check whether a cell is the only one in the box, row or
    /// column that contains a given value.
    /// </summary>
    public class HiddenSingles : LogicStrategy
    {
        private static readonly string STRATEGY_NAME = "Hidden Singles";
        private static readonly int    SCORE         = 80;

        //how many times x appears in a row mask
        private int[][]     _rowCount;
        //how many times x appears in a col mask
        private int[][]     _colCount;
        //how many times x appears in a box
        private int[]       _boxCount;

        public HiddenSingles(int dimension) : base(dimension)
        {
        }

        /// <summary>
        /// See <see cref="LogicStrategy.Apply"/>, adding initalization of the row, column and box count masks
        /// </summary>
        /// <param name="puzzle"></param>
        /// <param name="candidates"></param>
        /// <returns></returns>
        public override bool Apply(int[][] puzzle, Data.Candidates candidates)
        {
            _rowCount  = new int[Dimension][];
            for (var i = 0; i < Dimension; i++)
            {
                _rowCount[i] = new int[Unit];
            }

            _colCount  = new int[Unit][];
            for (var i = 0; i < Unit; i++)
            {
                _colCount[i] = new int[Unit];
            }

            _boxCount  = new int[Unit];
            
            return base.Apply(puzzle, candidates);
        }

        public override string GetName()
        {
            return STRATEGY_NAME;
        }

        /// <summary>
        /// <see cref="LogicStrategy.GetScore"/>
        /// </summary>
        /// <returns></returns>
        public override int GetScore()
        {
            return SCORE;
        }
        /// <summary>
        /// <see cref="LogicStrategy.IterateBoxes"/>
        /// </summary>
        /// <param name="puzzle"></param>
        /// <param name="boxX"></param>
        /// <param name="boxY"></param>
        /// <returns></returns>
        protected override bool IterateBoxes(int[][] puzzle, int boxX, int boxY)
        {
            //for each row
            for (var row = boxY; row < boxY + Dimension; row++)
            {
                //for each column
                for (var col = boxX; col < boxX + Dimension; col++)
                {
                    //if its solved continue
                    if (puzzle[col][row] > 0)
                    {
                        continue;
                    }
                    //otherwise fill the box mask with the cell candidate mask
                    foreach (var cValue in Candidates.GetAsArray(row, col))
                    {
                        _boxCount[cValue - 1]++;
                        _rowCount[(row - boxY)][cValue - 1]++;
                        _colCount[col][cValue - 1]++;
                    }
                }
            }

            //check if there is a single in box
            if (CheckBox(puzzle, _boxCount, boxX, boxY))
                return true;

            //check rows in box
            if (boxX == Unit - Dimension && CheckRows(puzzle, _rowCount, boxY))
                return true;

            //check columns inside box
            return boxY == Unit - Dimension && CheckColumns(puzzle, _colCount, boxX);
        }
        /// <summary>
        /// Given the column count masks, check every column of the box and its candidates to see
        /// if there is a hidden single.
        /// </summary>
        /// <param name="puzzle"></param>
        /// <param name="colCount"></param>
        /// <param name="boxX"></param>
        /// <returns></returns>
        private bool CheckColumns(int[][] puzzle, int[][] colCount, int boxX)
        {
            for (var col = boxX; col < boxX + Dimension; col++)
            {
                for (var cValue = 0; cValue < colCount[col].Length; cValue++)
                {
                    //if it is a hidden single walk through the column
                    if (colCount[col][cValue] == 1)
                    {
                        for (var row = 0; row < Unit; row++)
                        {
                            if (Candidates.Contains(cValue + 1, row, col))
                            {
                                var single          = (cValue + 1);
                                var locations       = new List<Data.Pair>();
                                locations.Add(new Data.Pair(row, col));

                                SetValuesAndLocations(new[] {single}, locations);

                                SingleFound(puzzle, row, col, single);
                                return true;
                            }
                        }
                    }
                    colCount[col][cValue] = 0; // reset the count;
                }
            }
            return false;
        }

        /// <summary>
        /// Given the row count masks, check every row of the box band and its candidates to see
        /// if there is a hidden single.
        /// </summary>
        /// <param name="puzzle"></param>
        /// <param name="rowCount"></param>
        /// <param name="boxY"></param>
        /// <returns></returns>
        private bool CheckRows(int[][] puzzle, int[][] rowCount, int boxY)
        {
            for (var row = 0; row < rowCount.Length; row++)
            {
                for (var cValue = 0; cValue < rowCount[row].Length; cValue++)
                {
                    //if it is a hidden single walk through the row
                    if (rowCount[row][cValue] == 1)
                    {
                        for (var col = 0; col < Unit; col++)
                        {
                            if (Candidates.Contains(cValue + 1, boxY + row, col))
                            {
                                var single          = (cValue + 1);
                                var currentRow      = (boxY + row);
                                var locations       = new List<Data.Pair>();
                                locations.Add(new Data.Pair(currentRow, col));

                                SetValuesAndLocations(new[] {single}, locations);

                                SingleFound(puzzle, currentRow, col, single);
                                return true;
                            }
                        }
                    }
                    rowCount[row][cValue] = 0; // reset the count;
                }
            }
            return false;
        }
        /// <summary>
        /// Given a the inclute box mask, see if any of its candidates 
        /// is only present once in candidates mask. On success
        /// result with answer, on failure  reset the mask and 
        /// return false.
        /// </summary>
        /// <param name="puzzle"></param>
        /// <param name="boxCount"></param>
        /// <param name="boxX"></param>
        /// <param name="boxY"></param>
        /// <returns></returns>
        private bool CheckBox(int[][] puzzle, int[] boxCount, int boxX, int boxY)
        {
            for (var i = 0; i < boxCount.Length; i++)
            {
                if (boxCount[i] == 1)
                {
                    for (var col = boxX; col < boxX + Dimension; col++)
                    {
                        for (var row = boxY; row < boxY + Dimension; row++)
                        {
                            //found hidden single
                            if (Candidates.Contains(i + 1, row, col))
                            {
                                var single          = (i + 1);
                                var locations       = new List<Data.Pair>();
                                locations.Add(new Data.Pair(row, col));

                                SetValuesAndLocations(new[] {single}, locations);

                                SingleFound(puzzle, row, col, single);
                                return true;
                            }
                        }
                    }
                }
            }
            //reset mask
            for (var cValue = 0; cValue < boxCount.Length; cValue++)
            {
                boxCount[cValue] = 0;
            }
            return false;
        }
    }
}
