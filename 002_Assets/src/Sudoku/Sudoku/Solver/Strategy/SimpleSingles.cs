/*
 * Fills a cell when its row, column or box already holds every other value. With Unit − 1 cells
 * filled, the missing value is the sum of 1..Unit minus the sum of the entries. ApplyToCell runs
 * only on an empty cell and tries row, then column, then box. It stops at the first match and sets
 * a hint with 1-based coordinates.
 */
using System.Collections.Generic;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
	public class SimpleSingles : LogicStrategy
	{
		private const string StrategyName = "Simple Singles";
		private const int Score = 0;

		/// <summary>
		/// Sum of 1..Unit, computed once in the constructor; for Unit 9 it is 45.
		/// </summary>
		private readonly int _entriesSum;

		public SimpleSingles(int dimension) : base(dimension)
		{
			int sum = 0;
			for (int i = 1; i <= Unit; i++)
			{
				sum += i;
			}

			_entriesSum = sum;
		}

		public override string GetName()
		{
			return StrategyName;
		}

		public override int GetScore()
        {
			return Score;
		}

		protected override bool ApplyToCell(int[][] puzzle, int boxX, int boxY, int rowIndex, int colIndex)
		{
			if (puzzle[colIndex][rowIndex] != 0) return false;

			return ApplyToRegions(puzzle, boxX, boxY, rowIndex, colIndex);
		}

		protected bool ApplyToRegions(int[][] puzzle, int boxX, int boxY, int rowIndex, int colIndex)
		{
			// This order decides which hint is shown when more than one region would give the same
			// value.
			if (ApplyToRow(puzzle, rowIndex, colIndex))
			{
				Hint = "Only one cell value is left to fill at row " + (rowIndex + 1) + ", column " + (colIndex + 1) + ".\n" +
					   "All other values are entered in this row";
				return true;
			}
			if (ApplyToColumn(puzzle, rowIndex, colIndex))
			{
				Hint = "Only one cell value is left to fill at row " + (rowIndex + 1) + ", column " + (colIndex + 1) + ".\n" +
				       "All other values are entered in this column";
				return true;
			}
			if (ApplyToBox(puzzle, boxX, boxY, rowIndex, colIndex))
			{
				Hint = "Only one cell value is left to fill at row " + (rowIndex + 1) +
				       " and column " + (colIndex + 1) + ".\n" +
				       "All other values are entered in this box";
				return true;
			}

			return false;
		}

		protected bool ApplyToRow(int[][] puzzle, int rowIndex, int colIndex)
		{
			var singlesInRow = 0;
			var singlesSum = 0;
			for (var i = 0; i < Unit; i++)
			{
				// puzzle is indexed [column][row], so this loop walks across the row. Empty cells
				// are 0 and add nothing to the sum.
				if (puzzle[i][rowIndex] > 0) singlesInRow++;
				singlesSum += puzzle[i][rowIndex];
			}

			return FillSingle(puzzle, singlesInRow, singlesSum, colIndex, rowIndex);
		}
		
		protected bool ApplyToColumn(int[][] puzzle, int rowIndex, int colIndex)
		{
			var singlesInColumn = 0;
			var singlesSum = 0;
			for (var i = 0; i < Unit; i++)
			{
				if (puzzle[colIndex][i] > 0) singlesInColumn++;
				singlesSum += puzzle[colIndex][i];
			}

			return FillSingle(puzzle, singlesInColumn, singlesSum, colIndex, rowIndex);
		}

		protected bool ApplyToBox(int[][] puzzle, int boxStartX, int boxStartY, int rowIndex, int colIndex)
		{
			var singlesInBox = 0;
			var singlesSum = 0;

			for (int i = boxStartX; i < boxStartX + Dimension; i++)
			{
				for (int j = boxStartY; j < boxStartY + Dimension; j++)
				{
					if (puzzle[i][j] > 0) singlesInBox++;
					singlesSum += puzzle[i][j];
				}
			}

			return FillSingle(puzzle, singlesInBox, singlesSum, colIndex, rowIndex);
		}

		private bool FillSingle(int[][] puzzle, int singlesInRegion, int singlesSum, int colIndex, int rowIndex)
		{
			// The caller has checked that this cell is empty, so Unit − 1 filled cells mean it is
			// the only gap in the region. Example with Unit 9: filled entries summing 40 leave 45
			// − 40 = 5.
			if (singlesInRegion == Unit - 1)
			{
				int value = _entriesSum - singlesSum;
                var locates = new List<Pair> { new Pair(rowIndex, colIndex) };
				SetValuesAndLocations(new []{ value }, locates);
				SingleFound(puzzle, rowIndex, colIndex, value);
				return true;
			}

			return false;
		}
	}
}
