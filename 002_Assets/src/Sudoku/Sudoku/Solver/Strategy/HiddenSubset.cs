using System.Collections.Generic;
using System.Linq;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
    
    public class HiddenSubset : Subset
    {
        public HiddenSubset(int dimension, int subsetSize) : base(dimension, subsetSize)
        {
        }

        protected override bool FindAndFilterRowSubset(int row, List<Data.Pair> emptyCells)
        {
            return FindAndFilterSubset(emptyCells);
        }

        protected override bool FindAndFilterColumnSubset(int column, List<Data.Pair> emptyCells)
        {
            return FindAndFilterSubset(emptyCells);
        }

        protected override bool FindAndFilterBoxSubset(int boxX, int boxY, List<Data.Pair> emptyCells)
        {
            return FindAndFilterSubset(emptyCells);
        }

        public override string GetName()
        {
            switch (SubsetSize)
            {
                case SudokuSolverConstants.HiddenPairs:
                    return "Hidden Pair";
                case SudokuSolverConstants.HiddenTriples:
                    return "Hidden Triples";
                default:
                    return "Hidden Quads";
            }
        }

        public override int GetScore()
        {
            switch (SubsetSize)
            {
                case SudokuSolverConstants.HiddenPairs:
                    return SudokuSolverConstants.HiddenPairsScore;
                case SudokuSolverConstants.HiddenTriples:
                    return SudokuSolverConstants.HiddenTriplesScore;
                default:
                    return SudokuSolverConstants.HiddenQuadsScore;
            }
        }

        /// <summary>
        /// Find all subsets of N (2,3,4) in a given sequence/section.
        /// </summary>
        /// <param name="emptyCells">unsolved cells in a given row, column or box</param>
        /// <returns>true on successful (found) filtering, false otherwise</returns>
        private bool FindAndFilterSubset(List<Data.Pair> emptyCells)
        {
            var subsetsCoordinates = Assets.Sudoku.Sudoku.Solver.Util.Algorithms.FindAllSubsets(emptyCells, SubsetSize);
            
            foreach (var subset in subsetsCoordinates)
            {
                var subsetCandidates        = new HashSet<int>();
                var nonSubsetCandidates     = new HashSet<int>();
                var eliminationCandidates   = new List<int>();

                foreach (var cell in emptyCells)
                {
                    //if its a coordinate pair of a given subset
                    if (BelongsToSubset(cell.Row, cell.Column, subset))
                    {
                        var candidates = Candidates.GetAsSet(cell.Row, cell.Column);
                        for (var i = 0; i < candidates.Count; i++)
                        {
                            subsetCandidates.Add(candidates.ElementAt(i));
                        }
                    }
                    else
                    {
                        var candidates = Candidates.GetAsSet(cell.Row, cell.Column);
                        for (var i = 0; i < candidates.Count; i++)
                        {
                            nonSubsetCandidates.Add(candidates.ElementAt(i));
                        }
                    }
                }

                var subsetFilterResult = CheckForEliminations(subset, subsetCandidates, 
                                                              nonSubsetCandidates, eliminationCandidates);
                if (subsetFilterResult)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Filter out subsets that are equal to the outer sequence from which they derived from
        /// e.g with cell 1: 1, cell2 : 2 - and cell 3 : 1, 2, 3 -> then cell3 will be filtered out.
        /// </summary>
        /// <param name="subset">subset found</param>
        /// <param name="subsetCandidates">candidates encapsulated by the subset</param>
        /// <param name="nonSubsetCandidates">non subset candidates (outer sequence given all candidates of this sequence)</param>
        /// <param name="eliminationCandidates">candidates to eliminate</param>
        /// <returns></returns>
        private bool CheckForEliminations(List<Data.Pair> subset, 
                                          HashSet<int> subsetCandidates, HashSet<int> nonSubsetCandidates,
                                          List<int> eliminationCandidates)
        {
            var valuesRemovedDuringFiltering = new List<int>();

            //1) filter out elimination candidates
            foreach (var subsetCandidate in subsetCandidates)
            {
                //if the subsetCandidate is found in the nonSubset candidates then the value could be removed
                if (nonSubsetCandidates.Contains(subsetCandidate))
                {
                    eliminationCandidates.Add(subsetCandidate);

                    valuesRemovedDuringFiltering.Add(subsetCandidate);
                }
            }
            //2) remove filtered out values
            foreach (var removedValues in valuesRemovedDuringFiltering)
            {
                subsetCandidates.Remove(removedValues);
            }

            //3) attempt to find if there are still candidates left to remove - then a subset exists (which is the output)
            if (subsetCandidates.Count == SubsetSize)
            {
                if (eliminationCandidates.Count == 0)
                    return false;

                SetValues(ToArray(subsetCandidates));
                SetLocationPoints(subset);

                EliminateCandidates(eliminationCandidates, subset);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Given a subset of coordinates and candidates, remove them from the Candidates
        /// registry pointer in <see cref="LogicStrategy"/>
        /// </summary>
        /// <param name="eliminationCandidates">subset of candidates to eliminate</param>
        /// <param name="subset">location to remove from</param>
        private void EliminateCandidates(List<int> eliminationCandidates, List<Data.Pair> subset)
        {
            foreach (var sCoordPair in subset)
            {
                foreach (var candidate in eliminationCandidates)
                {
                    Candidates.Remove(candidate, sCoordPair.Row, sCoordPair.Column);
                }
            }
        }
    }
}
