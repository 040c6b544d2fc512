/*
 * Shared solver constants: integer solution-state codes, difficulty score thresholds, strategy
 * selectors, and the set sizes, scores and display names of the hidden and naked subset
 * strategies.
 */
namespace Assets.Sudoku.Sudoku.Solver.Data
{
    public static class SudokuSolverConstants
    {
        /// <summary>
        /// These values equal the SolverState members for code that works with plain ints. A change
        /// to one must be matched in the other.
        /// </summary>
        public const int InvalidPuzzle = -1;
        public const int NoSolution = 0;
        public const int UniqueSolution = 1;
        public const int MultipleSolutions = 2;

        /// <summary>
        /// The thresholds rise strictly, 30, 70, 5000, 10000 and 30000, with one for each Grading
        /// above VeryEasy.
        /// </summary>
        public const double EasyThreshold = 30.0;
        public const double ModerateThreshold = 70.0;
        public const double HardThreshold = 5000.0;
        public const double ExpertThreshold = 10000.0;
        public const double DiabolicThreshold = 30000.0;

        /// <summary>
        /// Strategy family selectors: naked is 0 and hidden is 1.
        /// </summary>
        public const int NakedStrategy = 0;
        public const int HiddenStrategy = 1;

        /// <summary>
        /// Subset sizes are 2, 3 and 4 for pairs, triples and quads, the same as in the naked
        /// family.
        /// </summary>
        public const int HiddenPairs = 2;
        public const int HiddenTriples = 3;
        public const int HiddenQuads = 4;
        /// <summary>
        /// A hidden pair scores 2800 and a naked pair only 580. Triples and quads score 20000 in
        /// both families, which is above ExpertThreshold at 10000 but below DiabolicThreshold at
        /// 30000.
        /// </summary>
        public const int HiddenPairsScore = 2800;
        public const int HiddenTriplesScore = 20000;
        public const int HiddenQuadsScore = 20000;
        public const string HiddenPairStrategyName = "Hidden Pair";
        public const string HiddenTriplesStrategyName = "Hidden Triples";
        public const string HiddenQuadsStrategyName = "Hidden Quads";

        public const int NakedPairs = 2;
        public const int NakedTriples = 3;
        public const int NakedQuads = 4;
        public const int NakedPairsScore = 580;
        public const int NakedTriplesScore = 20000;
        public const int NakedQuadsScore = 20000;
        public const string NakedPairStrategyName = "Naked Pair";
        public const string NakedTriplesStrategyName = "Naked Triples";
        public const string NakedQuadsStrategyName = "Naked Quads";
    }
}
