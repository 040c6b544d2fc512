using System.Collections.Generic;
using System.Linq;
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Sudoku.Sudoku.Solver.Util;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
    /// <summary>
    /// Strategy base class made to be used by <see cref="XWing"/>, <see cref="Swordfish"/> and
    /// <see cref="Jellyfish"/>, use this as the base to attempt implementing 'superjellyfish'
    /// </summary>
    public abstract class Fish : LogicStrategy
    {
        protected Fish(int dimension) : base(dimension)
        {
        }

        protected abstract Subset GetSubset(int strategy);

        /// <summary>
        /// Iteration logic for 'fish'. Build up the row/column candidates of <see cref="Data.Candidates"/>
        /// and filter them by subsets (pairs, triples or quads)
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <returns>true on success, false otherwise</returns>
        protected override bool Iterate(int[][] puzzle)
        {
            var rowCandidates   = GetCandidates(puzzle, true);
            var nakedSubset     = GetSubset(Algorithms.NakedSubsetStrategy);

            var found = GoFishing(nakedSubset, rowCandidates, true);
            if (found) return true;

            var colCandidates = GetCandidates(puzzle, false);

            found = GoFishing(nakedSubset, colCandidates, false);
            if (found) return true;

            var hiddenSubset = GetSubset(Algorithms.HiddenSubsetStrategy);

            found = GoFishing(hiddenSubset, rowCandidates, true);
            if(found) return true;

            found = GoFishing(hiddenSubset, colCandidates, false);
            if (found) return true;

            return false;
        }
        /// <summary>
        /// Applies the subsetStrategy <see cref="NakedSubset"/>, <see cref="HiddenSubset"/>
        /// to a new <see cref="Candidates"/> filled by <see cref="GetCandidates"/> and
        /// applies <see cref="Remove"/> to produce new candidate masks of the solution set.
        /// The Masking is extremely important as it's what allows us to 'filter' the real
        /// candidates that must really be removed.
        /// </summary>
        /// <param name="subsetStrategy"></param>
        /// <param name="fishCandidates"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        protected bool GoFishing(Subset subsetStrategy, Data.Candidates fishCandidates, bool rows)
        {
            subsetStrategy.SetCandidates(fishCandidates);

            var found = subsetStrategy.IterateRows();
            if (found)
            {
                var resultValues = subsetStrategy.GetValues();
                var locations = subsetStrategy.GetLocationPoints();

                var firstLoc = locations.ElementAt(0).Row + 1;
                var intersectSlots = new int[resultValues.Length];
                for (var i = 0; i < resultValues.Length; i++)
                {
                    intersectSlots[i] = resultValues[i] - 1;
                }

                //retrieve real intersect mask
                var dontFilterMask = new bool[Unit];
                foreach (var loc in locations)
                {
                    dontFilterMask[loc.Column] = true;
                }

                var removed = Remove(firstLoc, intersectSlots, dontFilterMask, !rows);
                //if succesfull, we compute strategy
                if (removed)
                {
                    SetValuesAndLocations(new[] {firstLoc}, locations);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Given a Value a int[] of 'seenValues' (intersect coordinates of
        /// candidate and subset) and the row/col masks that indicate which
        /// indexes should not be filtered, remove candidates accordingly.
        /// </summary>
        /// <param name="candidate">candidate value</param>
        /// <param name="sectionIndexes">subset (row/col? <see cref="GoFishing"/> indexes to remove candidates</param>
        /// <param name="dontFilterMask">dont filter mask (see <see cref="GoFishing"/> a bool mask Unit in size 
        /// marking row/col indexes that should not be filtered (these are already computed by <see cref="Subset"/> strategy</param>
        /// <param name="fromRow">whether we are iterating from row strategy</param>
        /// <returns>true on successfull removal, false otherwise</returns>
        protected bool Remove(int candidate, int[] sectionIndexes, bool[] dontFilterMask, bool fromRow)
        {
            var removed = false;
            for (var i = 0; i < Unit; i++)
            {
                if (dontFilterMask[i])
                    continue;

                foreach (var section in sectionIndexes)
                {
                    if (fromRow)
                    {
                        removed |= (Candidates.Remove(candidate, section, i));
                    }
                    else
                    {
                        removed |= (Candidates.Remove(candidate, i, section));
                    }
                }
            }

            return removed;
        }

        /// <summary>
        /// Fills in a candidate masks, trasposes is row candidates needed to filter according to
        /// columns and viceversa.
        /// </summary>
        /// <param name="puzzle"></param>
        /// <param name="isRow"></param>
        /// <returns></returns>
        private Data.Candidates GetCandidates(int[][] puzzle, bool isRow)
        {
            var candidates = new Data.Candidates(Dimension, true);
            for (var col = 0; col < puzzle.Length; col++)
            {
                for (var row = 0; row < puzzle[col].Length; row++)
                {
                    if (puzzle[row][col] == 0)
                    {
                        for (var i = 1; i <= Unit; i++)
                        {
                            if (Candidates.Contains(i, col, row))
                            {
                                if (isRow)
                                {
                                    candidates.Add(row + 1, i - 1, col);
                                }
                                else
                                {
                                    candidates.Add(col + 1, i - 1, row);
                                }
                            }
                        }
                    }
                }
            }
            return candidates;
        }
    }
}
