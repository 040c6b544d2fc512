using System.Collections.Generic;

namespace Assets.Sudoku.Sudoku.Solver.Data
{
    /// <summary>
    /// The next logical step: the cells it looks at, its explanation and the strategy's name.
    /// </summary>
    public class Hint
    {
        public Hint(List<Pair> locations, string text, string strategyName)
        {
            Locations = locations;
            Text = text;
            StrategyName = strategyName;
        }

        public List<Pair> Locations { get; private set; }

        public string Text { get; private set; }

        public string StrategyName { get; private set; }
    }
}
