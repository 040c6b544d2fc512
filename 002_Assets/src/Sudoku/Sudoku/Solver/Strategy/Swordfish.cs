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
		/// Naked strategy gives a naked pair. Any other value gives a hidden pair.
		/// </summary>
		protected override Subset GetSubset(int strategy)
		{
			var ret = strategy == Algorithms.NakedSubsetStrategy ? (Subset) new NakedSubset(Dimension, 2) : new HiddenSubset(Dimension, 2);
			return ret;
		}

		public override string GetName()
		{
			return StrategyName;
		}
	}
}
