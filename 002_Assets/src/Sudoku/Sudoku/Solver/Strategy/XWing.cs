/*
 * Fish variant that works with subsets of size 2: naked when strategy equals NakedSubsetStrategy
 * and hidden for any other value. It scores 20000.
 */
using Assets.Sudoku.Sudoku.Solver.Util;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
	public class XWing : Fish
	{
		private const string StrategyName = "X-Wing";
		private const int Score = 20000;

		public XWing(int dimension) : base(dimension)
		{
		}

		protected override Subset GetSubset(int strategy)
		{
			return strategy == Algorithms.NakedSubsetStrategy ? (Subset) new NakedSubset(Dimension, 2) : new HiddenSubset(Dimension, 2);
		}

		public override string GetName()
		{
			return StrategyName;
		}

		public override int GetScore()
		{
			return Score;
		}
	}
}
