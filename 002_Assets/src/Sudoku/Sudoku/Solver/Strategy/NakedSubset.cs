/*
 * Finds naked subsets: a set of SubsetSize empty cells in one row, column or box whose combined
 * candidates number exactly SubsetSize. Those digits must fill those cells, so they can be struck
 * from every other cell of that unit. Subset supplies the empty cells of each unit. Each
 * FindAndFilter method tries every combination that Algorithms.FindAllSubsets returns and passes
 * each qualifying one to a Filter method, stopping at the first one that removes anything.
 */
using System.Collections.Generic;
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Sudoku.Sudoku.Solver.Util;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
	public class NakedSubset : Subset
	{
		public NakedSubset(int dimension, int subsetSize) : base(dimension, subsetSize)
		{
		}

		public override string GetName()
        {
			// Any size that matches neither the pair constant nor the triple constant is named
			// quads, and GetScore scores it as quads too.
			switch(SubsetSize)
			{
				case SudokuSolverConstants.NakedPairs: return "Naked Pair";
				case SudokuSolverConstants.NakedTriples: return "Naked Triples";
				default: return "Naked Quads";
			}
		}
		
		public override int GetScore()
		{
			switch(SubsetSize)
			{
				case SudokuSolverConstants.NakedPairs: return SudokuSolverConstants.NakedPairsScore;
				case SudokuSolverConstants.NakedTriples: return SudokuSolverConstants.NakedTriplesScore;
				default: return SudokuSolverConstants.NakedQuadsScore;
			}
		}

		protected override bool FindAndFilterBoxSubset(int boxX, int boxY, List<Pair> emptyCells)
		{
			var pairsSubsets = Algorithms.FindAllSubsets(emptyCells, SubsetSize);
			foreach(List<Pair> subset in pairsSubsets)
			{
				var subsetCandidates = GetCandidatesInSubset(subset);
				// Example with size 2: cells holding {2,7} and {2,7} give a union of 2 and pass.
				// Cells holding {2,7} and {2,9} give 3 and are skipped, as are two cells that both
				// hold only {5}, whose union is 1.
				if (subsetCandidates.Count != SubsetSize) continue;
				
				if (FilterBox(boxX, boxY, subset, subsetCandidates)) return true;
			}

			return false;
		}

		protected override bool FindAndFilterColumnSubset(int column, List<Pair> emptyCells)
		{
			var pairsSubsets = Algorithms.FindAllSubsets(emptyCells, SubsetSize);
			foreach(List<Pair> subset in pairsSubsets)
			{
				HashSet<int> subsetCandidates = GetCandidatesInSubset(subset);
				if (subsetCandidates.Count != SubsetSize) continue;
				
				if (FilterColumn(column, subset, subsetCandidates)) return true;
			}

			return false;
		}

		protected override bool FindAndFilterRowSubset(int row, List<Pair> emptyCells)
		{
			var pairsSubsets = Algorithms.FindAllSubsets(emptyCells, SubsetSize);
			foreach(List<Pair> subset in pairsSubsets)
			{
				HashSet<int> subsetCandidates = GetCandidatesInSubset(subset);
				if (subsetCandidates.Count != SubsetSize) continue;
				
				if (FilterRow(row, subset, subsetCandidates)) return true;
			}

			return false;
		}

		private bool FilterColumn(int column, List<Pair> subset, HashSet<int> subsetCandidates)
		{
			// The loop uses |= rather than || so every Remove runs even after one has succeeded.
			// The result is true when any candidate was removed from a cell outside the subset.
			bool eliminated = false;
			for (int rowIndex = 0; rowIndex < Unit; rowIndex++)
			{
				if (BelongsToSubset(rowIndex, column, subset)) continue;

				foreach (int candidate in subsetCandidates)
				{
					eliminated |= Candidates.Remove(candidate, rowIndex, column);
				}
			}

            // The subset's digits and cells are recorded only when a removal happened, so a subset
            // that changes nothing leaves no record and the search moves on to the next
            // combination.
            if (eliminated) SetValuesAndLocations(ToArray(subsetCandidates), subset);

			return eliminated;
		}

		private bool FilterRow(int row, List<Pair> subset, HashSet<int> subsetCandidates)
		{
			bool eliminated = false;
			for (int columnIndex = 0; columnIndex < Unit; columnIndex++)
			{
				if (BelongsToSubset(row, columnIndex, subset)) continue;

				foreach (int candidate in subsetCandidates)
				{
					eliminated |= Candidates.Remove(candidate, row, columnIndex);
				}
			}

            if (eliminated) SetValuesAndLocations(ToArray(subsetCandidates), subset);

			return eliminated;
		}

		private bool FilterBox(int boxX, int boxY, List<Pair> subset, HashSet<int> subsetCandidates)
		{
			bool eliminated = false;
			for (int rowIndex = boxY; rowIndex < boxY + Dimension; rowIndex++)
			{
				for (int columnIndex = boxX; columnIndex < boxX + Dimension; columnIndex++)
				{
					if (BelongsToSubset(rowIndex, columnIndex, subset)) continue;

					foreach (int candidate in subsetCandidates)
					{
						eliminated |= Candidates.Remove(candidate, rowIndex, columnIndex);
					}
				}
			}

            if (eliminated) SetValuesAndLocations(ToArray(subsetCandidates), subset);

			return eliminated;
		}
	}
}
