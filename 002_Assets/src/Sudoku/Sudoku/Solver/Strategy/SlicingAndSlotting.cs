/*
 * Places a digit in a box when the box has only one possible cell for it. For each empty cell and
 * each digit missing from the box, it marks the box cells that are ruled out on a
 * Dimension-by-Dimension grid. Ruled-out cells are whole box rows or columns whose line outside
 * the box already holds the digit, plus box cells that are already filled. If the tested cell
 * stays unmarked while every other cell is marked, the digit is placed there. The coveredCells
 * grid is shared across tests and must be cleared before each new one.
 */
using System.Collections.Generic;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
	public class SlicingAndSlotting : LogicStrategy
	{
		private const string StrategyName = "Slicing and Slotting";
		private const int Score = 1;

		public SlicingAndSlotting(int dimension) : base(dimension)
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
			HashSet<int> entriesInBox = new HashSet<int>();
			List<Pair> indicesOfEmptyCells = new List<Pair>();
			for (int column = boxX; column < boxX+Dimension; column++)
			{
				for (int row = boxY; row < boxY+Dimension; row++)
				{
					if (puzzle[column][row] > 0)
					{
						entriesInBox.Add(puzzle[column][row]);
					}
					else
					{
                        // Pair takes the row first, then the column.
                        indicesOfEmptyCells.Add(new Pair(row, column));
					}
				}
			}

			// One set per box column and per box row, holding the digits placed in that line
			// outside the box. Both are built once per box and reused for every digit.
			var slicingColumns = GetSlicingColumns(puzzle, boxX, boxY);
            var slicingRows = GetSlicingRows(puzzle, boxX, boxY);
			bool[][] coveredCells = new bool[Dimension][];
			for (int i = 0; i < Dimension; i++)
			{
				coveredCells[i] = new bool[Dimension];
			}

			foreach (var emptyCell in indicesOfEmptyCells)
			{
				for (int digit = 1; digit <= Unit; digit++)
				{
					int emptyCellX = emptyCell.Column;
					int emptyCellY = emptyCell.Row;

					if (entriesInBox.Contains(digit)) continue;

					int emptyCellXOffset = emptyCellX - boxX;
					int emptyCellYOffset = emptyCellY - boxY;

					CoverRow(puzzle, slicingRows, coveredCells, boxX, boxY, digit);
					// Rows are marked first. If that already covers the tested cell, the digit
					// cannot go there, so the grid is cleared before the next try.
					if (coveredCells[emptyCellXOffset][emptyCellYOffset])
					{
						ResetCoveredCells(coveredCells);
						continue;
					}
					CoverColumn(puzzle, slicingColumns, coveredCells, boxX, boxY, digit);
					if (coveredCells[emptyCellXOffset][emptyCellYOffset])
					{
						ResetCoveredCells(coveredCells);
						continue;
					}

					// Slot also clears the grid, so every path out of this iteration leaves it
					// empty for the next digit.
					bool found = Slot(coveredCells, emptyCellX, emptyCellY);
					if (found)
					{
                        var locates = new List<Pair> { new Pair(emptyCellY, emptyCellX) };
						SetValuesAndLocations(new []{ digit }, locates);
						SingleFound(puzzle, emptyCellY, emptyCellX, digit);
						Hint = "All rows and/or columns intersecting the box, except row " +
							(emptyCellY + 1) + " and column " + (emptyCellX + 1) + ", already contain this value";

						return true;
					}
				}
			}

			return false;
		}

		private void ResetCoveredCells(bool[][] coveredCells)
		{
			for (int row = 0; row < coveredCells.Length; row++)
			{
				for (int column = 0; column < coveredCells[row].Length; column++)
				{
					coveredCells[column][row] = false;
				}
			}
		}

		/// <summary>
		/// coveredCells is indexed [column offset][row offset]. A row whose part outside the box
		/// holds the digit is marked across the whole box; otherwise only its filled cells are
		/// marked.
		/// </summary>
		private void CoverRow(int[][] puzzle, HashSet<int>[] slicingRows, bool[][] coveredCells, int boxX, int boxY, int digit)
		{
			for (int currentRow = 0; currentRow < slicingRows.Length; currentRow++)
			{
				if (slicingRows[currentRow].Contains(digit))
				{
					for (int i = 0; i < coveredCells.Length; i++)
					{
						coveredCells[i][currentRow] = true;
					}
				}
				else
				{
					for (int column = boxX; column < boxX+Dimension; column++)
					{
						if (puzzle[column][boxY + currentRow] > 0)
						{
							coveredCells[column - boxX][currentRow] = true;
						}
					}
				}
			}
		}

		private void CoverColumn(int[][] puzzle, HashSet<int>[] slicingColumns, bool[][] coveredCells, int boxX, int boxY, int digit)
		{
			for (int currentColumn = 0; currentColumn < slicingColumns.Length; currentColumn++)
			{
				if (slicingColumns[currentColumn].Contains(digit))
				{
					for (int i = 0; i < coveredCells.Length; i++)
					{
						coveredCells[currentColumn][i] = true;
					}
				}
				else
				{
					for (int row = boxY; row < boxY+Dimension; row++)
					{
						if (puzzle[boxX + currentColumn][row] > 0)
						{
							coveredCells[currentColumn][row - boxY] = true;
						}
					}
				}
			}
		}
		
		
		private bool Slot(bool[][] coveredCells, int emptyCellX, int emptyCellY)
		{
			int coveredCellsCount = 0;
			for (int row = 0; row < coveredCells.Length; row++)
            {
				for (int column = 0; column < coveredCells[row].Length; column++)
				{
					if (coveredCells[column][row]) coveredCellsCount++;
					coveredCells[column][row] = false;
				}
			}
			
			// Example with Unit 9 and a 3-by-3 box: eight covered cells, while the tested cell is
			// known to be uncovered, mean that cell is the digit's only slot in the box.
			if (coveredCellsCount == Unit - 1)
				return true;
			
			return false;
		}

		private HashSet<int>[] GetSlicingRows(int[][] puzzle, int boxX, int boxY)
		{
			// Entry i holds the digits found in row boxY + i outside the box.
			HashSet<int>[] ret = new HashSet<int>[Dimension];
			for (var i = 0; i < ret.Length; i++)
			{
				ret[i] = new HashSet<int>();
			}
			
			int currentSlicingRow = 0;
			int currentRow = boxY;
			while (currentSlicingRow < ret.Length)
			{
				for (int column = 0; column < Unit; column++)
				{
					// For every column, if the current column lies inside the box, skip forward to after the box
					if (column == boxX)
					{
						// Adding Dimension − 1 here, plus the loop's own increment, lands on boxX
						// + Dimension, so the box's own columns are skipped.
						column += (Dimension-1);
						continue;
					}
					
					// Add to hashset if value is present in row
					if (puzzle[column][currentRow] > 0)
					{
						ret[currentSlicingRow].Add(puzzle[column][currentRow]);
					}
				}

				currentSlicingRow++;
				currentRow++;
			}

			return ret;
		}
		
		private HashSet<int>[] GetSlicingColumns(int[][] puzzle, int boxX, int boxY)
		{
			HashSet<int>[] ret = new HashSet<int>[Dimension];
			for (var i = 0; i < ret.Length; i++)
			{
				ret[i] = new HashSet<int>();
			}
			
			int currentSlicingColumn = 0;
			int currentColumn = boxX;
			while (currentSlicingColumn < ret.Length)
			{
				for (int row = 0; row < Unit; row++)
				{
					// For every row, if the current row lies inside the box, skip forward to after the box
					if (row == boxY)
					{
						row += (Dimension-1);
						continue;
					}
					
					// Add to hashset if value is present in column
					if (puzzle[currentColumn][row] > 0)
					{
						ret[currentSlicingColumn].Add(puzzle[currentColumn][row]);
					}
				}

				currentSlicingColumn++;
				currentColumn++;
			}

			return ret;
		}
	}
}
