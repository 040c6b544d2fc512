using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Sudoku.Sudoku.Solver.Util;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
    /// <summary>
    /// A jellyfish is the same as a <see cref="XWing"/> and a <see cref="Swordfish"/>, except
    /// that it has an intersection range of quads. Row/Columns that have candidates in 2,3 or 4
    /// cells, that make an exact cover and intersect this same pattern in other rows/columns (4 in total)
    /// then these candidates are masked so when trying to go column/row wise, they are filterd out.
    /// </summary>
    public class Jellyfish : Fish
    {
        private const string StrategyName = "Jellyfish";
        private const int Score = 20000;

        public Jellyfish(int dimension) : base(dimension)
        {
        }

        public override int GetScore()
        {
            return Score;
        }

        protected override Subset GetSubset(int strategy)
        {
            Subset subset;
            // ReSharper disable once ConvertIfStatementToConditionalTernaryExpression
            if (strategy == Algorithms.NakedSubsetStrategy)
            {
                subset = new NakedSubset(Dimension, 4);
            }
            else
            {
                subset = new HiddenSubset(Dimension, 4);
            }
            return subset;
        }

        public override string GetName()
        {
            return StrategyName;
        }
    }
}
