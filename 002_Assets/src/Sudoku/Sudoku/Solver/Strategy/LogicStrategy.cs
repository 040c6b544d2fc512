using System.Collections.Generic;
using System.Linq;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Strategy
{
   /// <summary>
   /// A Logic strategy's purpose is to apply a solution given a view on the candidate matrix.
   /// Provide a score, a step by step walk-through (hint) and a success/not success route
   /// see implementations. With most implementations of these strategies, I've found it 
   /// useful, in all successes to store 'locationPairs' and 'values' to be used in movie generation
   /// for further illustrations.
   /// </summary>
    public abstract class LogicStrategy
    {
        protected Data.Candidates Candidates;

        protected bool    HasSingleFound;
        protected string  Hint;

        protected readonly int Dimension;
        protected readonly int Unit;
        protected readonly int Grid;

        private List<Data.Pair> _locationPairs;
        private int[] _values;

        protected LogicStrategy(int dimension)
        {
            Dimension = dimension;
            Unit = dimension*dimension;
            Grid = Unit * Unit;

            HasSingleFound  = false;

            Candidates      = null;
        }

        public abstract string GetName();
        public abstract int GetScore();
        public string AsHint()
        {
            return Hint;
        }

        public bool GetDidFindSingle()
        {
            return HasSingleFound;
        }
        public void SetDidFindSingle(bool singleFound)
        {
            HasSingleFound = singleFound;
        }

        /// <summary>
        /// Used mostly in hint generation, visual aid in movie generation.
        /// </summary>
        /// <returns>location pairs</returns>
        public List<Data.Pair> GetLocationPoints()
        {
            return _locationPairs;
        }

        /// <summary>
        /// Used in Movie generation, visual aid.
        /// </summary>
        /// <returns>array of values used to display in the movie</returns> 
        public int[] GetValues()
        {
            return _values;
        }

        /// <summary>
        /// Protected setter for location points.
        /// </summary>
        /// <param name="locationPoints">location pairs</param>
        protected void SetLocationPoints(List<Data.Pair> locationPoints)
        {
            _locationPairs = locationPoints;
        }
        /// <summary>
        /// Protected sette for values.
        /// </summary>
        /// <param name="values">overlapping values</param>
        protected void SetValues(int[] values)
        {
            _values = values;
        }
        /// <summary>
        /// Sets both location points and values, this is a reflector for single assignment
        /// throughout the assembly.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="locations"></param>
        protected void SetValuesAndLocations(int[] values, List<Data.Pair> locations)
        {
            SetValues(values);
            SetLocationPoints(locations);
        }

        /// <summary>
        /// Translates a hashset to an array of values.
        /// </summary>
        /// <param name="subset">hashset to convert</param>
        /// <returns>int[] result</returns>
        protected int[] ToArray(HashSet<int> subset)
        {
            var array = new int[subset.Count];
            for (var i = 0; i < array.Length; i++)
            {
                array[i] = subset.ElementAt(i);
            }
            return array;
        }

        /// <summary>
        /// The default implementation of apply simply redirects to iterate
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <param name="candidates">applied candidates</param>
        /// <returns>true on success, false otherwise</returns>
        public virtual bool Apply(int[][] puzzle, Data.Candidates candidates)
        {
            Candidates = candidates;
            return Iterate(puzzle);
        }

        /// <summary>
        /// If one can simply apply the strategy to a given cell. 
        /// In case of a given strategy being very simple, i.e <see cref="SimpleSingles"/> override this method then iterate will do the "heavy" work
        /// (it will iterate through every cell in the puzzle) - although one can override Iterate to use the Candidates.ForEachCell extension method
        /// which will do the same as iterate here but will be generic for all 'applytocell' strategies.
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <param name="boxX">boxx offset coordinate</param>
        /// <param name="boxY">boxy offset coordinate</param>
        /// <param name="rowIndex">row index coordinate</param>
        /// <param name="colIndex">col index coordinate</param>
        /// <returns>true on success, false otherwise</returns>
        protected virtual bool ApplyToCell(int[][] puzzle, int boxX, int boxY, int rowIndex, int colIndex)
        {
            return false;
        }

        /// <summary>
        /// Iterates the puzzle given a choosen <see cref="ApplyToCell"/> implementation.
        /// A strategy that doesnt apply a bruteforce view to the field will need to override this method.
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <returns>true on success, false otherwise</returns>
        protected virtual bool Iterate(int[][] puzzle)
        {
            for (var boxY = 0; boxY < puzzle.Length; boxY += Dimension)
            {
                for (var boxX = 0; boxX < puzzle.Length; boxX += Dimension)
                {
                    var ret = IterateBoxes(puzzle, boxX, boxY);
                    if (ret)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Small brute force to iterate boxes (used mainly in <see cref="Iterate"/>
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <param name="boxX">boxx offset coordinate</param>
        /// <param name="boxY">boxy offset coordinate</param>
        /// <returns></returns>
        protected virtual bool IterateBoxes(int[][] puzzle, int boxX, int boxY) // not foreachcellify-able
        {
            var limY = boxY + Dimension;
            var limX = boxX + Dimension;
            for (var i = boxY; i < limY; i++)
            {
                for (var j = boxX; j < limX; j++)
                {
                    if (ApplyToCell(puzzle, boxX, boxY, i, j))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Common operation when single found, set the solution in
        /// the puzzle matrix, set progress, remove from all regions
        /// (rows, cols, box's) registered in <see cref="Candidates"/>.
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <param name="rowIndex">row in removal of candidates</param>
        /// <param name="colIndex">column in removal of candidates</param>
        /// <param name="single">single to remove</param>
        protected void SingleFound(int[][] puzzle, int rowIndex, int colIndex, int single)
        {
            puzzle[colIndex][rowIndex] = single;
            HasSingleFound = true;
            Candidates.Clear(rowIndex, colIndex);
            Candidates.RemoveFromAllRegions(single, rowIndex, colIndex);
        }
    }
}
