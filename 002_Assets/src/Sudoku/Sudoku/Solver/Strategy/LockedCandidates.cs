using System.Collections.Generic;
using System.Linq;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
    /// <summary>
    /// This strategy is also called Pointing and boxing or intersection removal strategy.
    /// It deals with row and box intersections when the resolution of the intersection means
    /// that there are candidates in the row or box intersection that can be removed. E.g:
    /// 35(6)|....|1..|
    /// 6..|...|35(9)|
    /// ...|1..|894|
    /// In this case there is no need for brute force to look at the (1/0 box), the candidates
    /// are beeing locked in by containing in another box, hence the strategy name.
    /// </summary>
    public class LockedCandidates : LogicStrategy
    {
        private const string StrategyName = "Locked Candidates";
        private const int NotLockedIn = -1;
        private const int Score = 200;

        public LockedCandidates(int dimension) : base(dimension)
        {
        }

        public override string GetName()
        {
            return StrategyName;
        }

        public override int GetScore()
        {
            return Score;
        }
        protected override bool IterateBoxes(int[][] puzzle, int boxX, int boxY)
        {
            for (var row = boxY; row < boxY + Dimension; row++)
            {
                for (var col = boxX; col < boxX + Dimension; col++)
                {
                    for (var candidate = 1; candidate <= Unit; candidate++)
                    {
                        if (CheckColumns(candidate, boxX, boxY))
                        {
                            return true;
                        }

                        if (CheckRows(candidate, boxX, boxY))
                        {
                            return true;
                        }
                    }
                }
            }

            if (boxY == 0) // BoxLine by row intersection
            {
                for (var candidate = 1; candidate <= Unit; candidate++)
                {
                    for (var col = boxX; col < boxX + Dimension; col++)
                    {
                        var boxlineY = GetLockedInBoxY(candidate, col);
                        if (boxlineY != NotLockedIn)
                        {
                            if (FilterBoxForColumn(candidate, col, boxX, boxlineY))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            if (boxX == Unit - Dimension) // BoxLine by column intersection
            {
                for (var candidate = 1; candidate <= Unit; candidate++)
                {
                    for (int row = boxY; row < boxY + Dimension; row++)
                    {
                        var boxlineX = GetLockedInBoxX(candidate, row);
                        if (boxlineX != NotLockedIn)
                        {
                            if (FilterBoxForRow(candidate, row, boxlineX, boxY))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// If it locked in, it means it has N candidates in a given box that intersects
        /// another column/row, which means that the locked candidate should be removed from all 
        /// the other candidates in the box that don't intersect this column or row.
        /// </summary>
        /// <param name="candidate">locked in candidate</param>
        /// <param name="column">box intersected column</param>
        /// <param name="boxX">boxX to filter</param>
        /// <param name="boxY">boxY to filter</param>
        /// <returns></returns>
        private bool FilterBoxForColumn(int candidate, int column, int boxX, int boxY)
        {
            var changes = 0;
            for (var i = boxY; i < boxY + Dimension; i++)
            {
                for (var j = boxX; j < boxX + Dimension; j++)
                {
                    if (j == column)
                    {
                        continue;
                    }
                    if (Candidates.Remove(candidate, i, j))
                    {
                        changes++;
                    }
                }
            }
            if (changes > 0)
            {
                return true;
            }
            return false;
        }
        private bool FilterBoxForRow(int candidate, int row, int boxX, int boxY)
        {
            var changes = 0;
            for (var i = boxY; i < boxY + Dimension; i++)
            {
                for (var j = boxX; j < boxX + Dimension; j++)
                {
                    if (i == row)
                    {
                        continue;
                    }
                    if (Candidates.Remove(candidate, i, j))
                    {
                        changes++;
                    }
                }
            }
            if (changes > 0)
            {
                return true;
            }
            return false;
        }

        private int GetLockedInBoxX(int candidate, int row)
        {
            var numOfTimes = 0;
            var boxX = 0;
            for (var x = 0; x < Unit; x += Dimension)
            {
                for (var j = x; j < x + Dimension; j++)
                {
                    if (Candidates.Contains(candidate, row, j)) // if the candidate is found in the box
                    {
                        numOfTimes++;
                        boxX = x; // get x value of box
                        break;
                    }
                }
            }
            if (numOfTimes == 1) // if only one box matches
            {
                return boxX; // return the boxX of the box in which it matches
            }
            return NotLockedIn; // otherwise return that it is not locked in
        }
        private int GetLockedInBoxY(int candidate, int column)
        {
            var numOfTimes = 0;
            var boxY = 0;
            for (var y = 0; y < Unit; y += Dimension)
            {
                for (var i = y; i < y + Dimension; i++)
                {
                    if (Candidates.Contains(candidate, i, column)) // if the candidate is found in the box
                    {
                        numOfTimes++;
                        boxY = y; // get y value of box
                        break;
                    }
                }
            }
            if (numOfTimes == 1) // if only one box matches
            {
                return boxY; // return the boxY of the box in which it matches
            }
            return NotLockedIn; // otherwise return that it is not locked in
        }

        private bool CheckRows(int candidate, int boxX, int boxY)
        {
            var numOccurrences = 0;
            var row = 0;
            for (var boxRow = boxY; boxRow < boxY + Dimension; boxRow++) // increment through each of the rows
            {
                var previousCountValue = numOccurrences;
                for (var col = boxX; col < boxX + Dimension; col++)
                {
                    if (Candidates.Contains(candidate, boxRow, col)) // check if row contains the candidate value
                    {
                        numOccurrences++;
                        break;
                    }
                }
                if (previousCountValue != numOccurrences) // If the current count has increased, then update the row value
                {
                    row = boxRow;
                }
            }
            if (numOccurrences == 1) // if the value only occurs in one of the rows, then check the rest of the puzzle for removals
            {
                int changes = 0;
                for (var col = 0; col < Unit; col++)
                {
                    if (col == boxX) // if the column is within the current box, then ignore because they already have been checked
                    {
                        col = col + Dimension - 1;
                    }
                    else if (Candidates.Remove(candidate, row, col)) // otherwise remove the candidates
                    {
                        changes++;
                    }
                }
                if (changes > 0) // if there are changes, then return true
                {
                    return true;
                }
            }
            return false; // otherwise return false
        }
        private bool CheckColumns(int candidate, int boxX, int boxY) // very similar to CheckRows, except switches row for columns
        {
            var numOccurrences = 0;
            var col = 0;
            for (var boxCol = boxX; boxCol < boxX + Dimension; boxCol++) // increment through each of the columns
            {
                var previousCountValue = numOccurrences;
                for (int row = boxY; row < boxY + Dimension; row++) 
                {
                    if (Candidates.Contains(candidate, row, boxCol)) // check if column contains the candidate value
                    {
                        numOccurrences++;
                        break;
                    }
                }
                if (previousCountValue != numOccurrences) // If the current count has increased, then update the column value
                {
                    col = boxCol; 
                }
            }
            if (numOccurrences == 1) // if the value only occurs in one of the columns, then check the rest of the puzzle for removals
            {
                var changes = 0;
                for (var row = 0; row < Unit; row++)
                {
                    if (row == boxY) // if the row is within the current box, then ignore because they already have been checked
                    {
                        row = row + Dimension - 1;
                    }
                    else if (Candidates.Remove(candidate, row, col)) // otherwise remove the candidates
                    {
                        changes++;
                    }
                }
                if (changes > 0) // if there are changes, then return true
                {
                    return true;
                }
            }
            return false; // otherwise return false
        }
    }
}
