using Assets.Sudoku.Sudoku.Solver.Util;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
	public class Swordfish : Fish
	{
		private const string StrategyName = "Swordfish";
		private const int Score = 20000;

		public Swordfish(int dimension) : base(dimension)
		{
		}

		public override int GetScore()
		{
			return Score;
		}

		/// <summary>
		/// Naked strategy gives a naked triple. Any other value gives a hidden triple.
		/// </summary>
		protected override Subset GetSubset(int strategy)
		{
			return strategy == Algorithms.NakedSubsetStrategy ? (Subset) new NakedSubset(Dimension, 3) : new HiddenSubset(Dimension, 3);
		}

		public override string GetName()
		{
			return StrategyName;
		}
	}
}
