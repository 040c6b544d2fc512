/*
 * Base for the subset strategies: it gathers the empty cells of each box, row and column and
 * passes them to the abstract FindAndFilter methods. Boxes are tried first through base.Apply,
 * then rows, then columns, and the first unit that reports a change ends the pass. A box cell
 * counts as empty when the puzzle holds 0 there; a row or column cell counts as empty when it
 * still has candidates.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Sudoku.Sudoku.Solver.Util;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
	public abstract class Subset : LogicStrategy
	{
		/// <summary>
		/// Pool of Unit Pair entries that AddEmptyCell reuses by index instead of building new
		/// ones. A row or column has at most Unit cells, so the index stays inside the pool.
		/// </summary>
		protected readonly List<Pair> Pairs;	
		protected int SubsetSize;

		protected Subset(int dimension, int subsetSize) : base(dimension)
		{
			SubsetSize = subsetSize;
			Pairs = InitPairs();
		}

		public void SetCandidates(Candidates candidates)
		{
			Candidates = candidates;
		}

		public override bool Apply(int[][] puzzle, Candidates candidates)
		{
			// The || short-circuits: rows run only if base.Apply returns false, and columns only
			// if rows also find nothing.
			return base.Apply(puzzle, candidates) || IterateRows() || IterateColumns();
		}
		
		protected override bool IterateBoxes(int[][] puzzle, int boxX, int boxY)
		{
			List<Pair> emptyCells = new List<Pair>();
			int pairIndex = 0;
			for (int rowIndex = boxY; rowIndex < boxY+Dimension; rowIndex++)
			{
				for (int columnIndex = boxX; columnIndex < boxX+Dimension; columnIndex++)
				{
					if (puzzle[columnIndex][rowIndex] == 0)
					{
						AddEmptyCell(emptyCells, columnIndex, rowIndex, pairIndex++);
					}
				}
			}

			// A unit with fewer empty cells than SubsetSize cannot hold a subset of that size.
			if (emptyCells.Count < SubsetSize) return false;
			
			return FindAndFilterBoxSubset(boxX, boxY, emptyCells);
		}

		public bool IterateRows()
		{
			for (var rowIndex = 0; rowIndex < Unit; rowIndex++)
			{
				var emptyCells = new List<Pair>();
				var pairsIndex = 0;
				for (var columnIndex = 0; columnIndex < Unit; columnIndex++)
				{
					if (Candidates.Count(rowIndex, columnIndex) > 0)
					{
						AddEmptyCell(emptyCells, columnIndex, rowIndex, pairsIndex++);
					}
				}

				if (emptyCells.Count < SubsetSize) continue;

				if (FindAndFilterRowSubset(rowIndex, emptyCells)) return true;
			}

			return false;
		}

		protected bool IterateColumns()
		{
			for (var colIndex = 0; colIndex < Unit; colIndex++)
			{
				var emptyCells = new List<Pair>();
				var pairsIndex = 0;
				for (var rowIndex = 0; rowIndex < Unit; rowIndex++)
				{
					if (Candidates.Count(rowIndex, colIndex) > 0)
					{
						AddEmptyCell(emptyCells, colIndex, rowIndex, pairsIndex++);
					}
				}

				if (emptyCells.Count < SubsetSize) continue;

				if (FindAndFilterColumnSubset(colIndex, emptyCells)) return true;
			}

			return false;
		}

		protected bool BelongsToSubset(int row, int col, List<Pair> subset)
		{
			foreach (var pair in subset)
			{
				if (pair.Column == col && pair.Row == row)
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Union of the candidates of all subset cells; duplicates collapse, so Count is the number
		/// of distinct digits.
		/// </summary>
		protected HashSet<int> GetCandidatesInSubset(List<Pair> subset)
		{
			HashSet<int> ret = new HashSet<int>();
			foreach (var pair in subset)
			{
				int[] candidates = Candidates.GetAsArray(pair.Row, pair.Column);
				foreach (var candidate in candidates)
				{
					ret.Add(candidate);
				}
			}

			return ret;
		}

		private void AddEmptyCell(List<Pair> emptyCells, int x, int y, int pairIndex)
		{
			var p = Pairs.ElementAt(pairIndex);
			p.Column = x;
			p.Row = y;
			emptyCells.Add(p);
		}

		private List<Pair> InitPairs()
		{
			var ret = new List<Pair>(Unit);
			for (int i = 0; i < Unit; i++)
			{
				ret.Add(new Pair(0, 0));
			}

			return ret;
		}

		protected abstract bool FindAndFilterRowSubset(int row, List<Pair> emptyCells);
		protected abstract bool FindAndFilterColumnSubset(int column, List<Pair> emptyCells);
		protected abstract bool FindAndFilterBoxSubset(int boxX, int boxY, List<Pair> emptyCells);
	}
}
