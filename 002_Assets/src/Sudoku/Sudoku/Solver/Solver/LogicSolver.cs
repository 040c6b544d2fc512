using System.Collections.Generic;
using System.Linq;
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Sudoku.Sudoku.Solver.Strategy;
using Grading = Assets.Sudoku.Sudoku.Solver.Data.Grading;

namespace Assets.Sudoku.Sudoku.Solver.Solver
{
    /// <summary>
    /// Stack based algorithm that chooses to apply a simple logic strategy. 
    /// </summary>
    public class LogicSolver
    {
        private readonly int _dimension;
        private readonly int _unit;
        private int _highestLevelRequired, _maxGradingLevel;

        private Grading _grading;

        private readonly LogicStrategy[] _solutionStrategies;
        
        private Candidates _candidates;

        /// <summary>
        /// Constructor that instantiates the strategies used to solve and 
        /// grade given their index position i.e. grade can be from
        /// 0 (Very Easy) to 5 (Diabolical)
        /// </summary>
        /// <param name="dimension">input dimension, given N is the size: sqrt(N) to instantiate strategies with
        /// candidates</param>
        public LogicSolver(int dimension)
        {
            _dimension      = dimension;
            _unit           = dimension*dimension;

            _grading        = Grading.Diabolic;
            _candidates     = null;

            _solutionStrategies = new LogicStrategy[]
            {
                //VeryEasy
                new SimpleSingles(dimension),
                //Easy 
                new SlicingAndSlotting(dimension),
                new NakedSingles(dimension),
                new HiddenSingles(dimension),
                //Medium 
                new LockedCandidates(dimension),
                new NakedSubset(dimension, 2),
                new HiddenSubset(dimension, 2),
                //Hard
                new NakedSubset(dimension, 3),
                new HiddenSubset(dimension, 3),
                //Expert
                new NakedSubset(dimension, 4),
                new HiddenSubset(dimension, 4),
                //Diabolic
                new XWing(dimension),
                new Swordfish(dimension),
                new Jellyfish(dimension)
            };

            _maxGradingLevel = _solutionStrategies.Length - 1;
        }

        /// <summary>
        /// In the case where one wants to create a less then 'diabolical' puzzle 
        /// one can set a maximum grading level here 0->5, but anything above it will
        /// not be applied.
        /// </summary>
        /// <param name="grading"></param>
        public void SetMaxGradingLevel(Grading grading)
        {
            switch (grading)
            {
                case Grading.VeryEasy:
                    _maxGradingLevel = 1;
                    break;
                case Grading.Easy:
                    _maxGradingLevel = 2;
                    break;
                case Grading.Moderate:
                    _maxGradingLevel = 4;
                    break;
                case Grading.Hard:
                    _maxGradingLevel = 6;
                    break;
                case Grading.Expert:
                    _maxGradingLevel = 10;
                    break;
                default:
                    _maxGradingLevel = _solutionStrategies.Length - 1; // same as diabolic
                    break;
            }
        }

        /// <summary>
        /// Upon solving, if you need a copy of the 'candidates' in order to recreate the manual process of
        /// solving this method allows one to access it.
        /// </summary>
        /// <returns></returns>
        public Candidates GetCandidates()
        {
            return _candidates;
        }
        /// <summary>
        /// Grading of the sudoku given solved
        /// </summary>
        /// <returns></returns>
        public Grading GetGrading()
        {
            return _grading;
        }

        /// <summary>
        /// The actual solving routine. After solving one can also get the grading from here.
        /// </summary>
        /// <param name="puzzle">puzzle input format should be (int[nth]nth) - see <see cref="Generator.Abstract.IPuzzleGenerator"/> document</param>
        /// <returns>1 if success, 0 if unsolved</returns>
        public int Solve(int[][] puzzle)
        {
            var numEmptyCells = 0;

            // count empty cells
            for (var row = 0; row < _unit; row++)
            {
                for (var col = 0; col < _unit; col++)
                {
                    if (puzzle[col][row] == 0)
                    {
                        numEmptyCells++;
                    }
                }
            }

            _candidates = new Candidates(_dimension, puzzle);
            _highestLevelRequired = 0;

            var strategyStats = new int[_solutionStrategies.Length][];

            for (var c = 0; c < _solutionStrategies.Length; c++)
            {
                strategyStats[c] = new int[2];
            }

            while (true)
            {
                for (var i = 0; i <= _maxGradingLevel; i++)
                {
                    var foundAny = _solutionStrategies[i].Apply(puzzle, _candidates);

                    strategyStats[i][0]++; // attempts

                    if (_solutionStrategies[i].GetDidFindSingle())
                    {
                        numEmptyCells--;
                        _solutionStrategies[i].SetDidFindSingle(false);
                    }

                    // After a level has been successful reset to level 0
                    // this can be a performance hog, so using flags that establish
                    // which types of solutions have been exhausted can be euristically useful.
                    if (foundAny)
                    {
                        // gather stats
                        strategyStats[i][1]++; // successes
                        if (i > _highestLevelRequired) _highestLevelRequired = i;

                        if (numEmptyCells == 0)
                        {
                            var difficultyScore = GetDifficultyScore(_solutionStrategies, strategyStats);
                            _grading = CalculateGrading(difficultyScore);
                            return 1;
                        }
                        break;
                    }
                    
                    if(i == _maxGradingLevel)
                        return 0;
                }
            }
            // ReSharper disable once FunctionNeverReturns
        }

        /// <summary>
        /// This method has the same effect as <see cref="Solve(int [][])"/>, except that it allows
        /// to iterate puzzle solving step by step to make use of this method I suggest having
        /// a copied version of the puzzle. (to work on)
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <param name="nextDigit">if true, see if the next step will be to guarantee a digit</param>
        /// <returns>Solution strategy taken</returns>
        public LogicStrategy NextStep(int[][] puzzle, bool nextDigit)
        {
            _candidates = new Candidates(_dimension, puzzle);
            while (true)
            {
                for (var i = 0; i <= _maxGradingLevel; i++)
                {
                    var foundAny = _solutionStrategies[i].Apply(puzzle, _candidates);

                    // After a level has been successful reset to level 0
                    if (foundAny)
                    {
                        if (!nextDigit || _solutionStrategies[i].GetDidFindSingle())
                        {
                            return _solutionStrategies[i];
                        }
                        break;
                    }

                    if (i == _maxGradingLevel)
                        return null;
                }
            }
            // ReSharper disable once FunctionNeverReturns
        }

        /// <summary>
        /// Similar to <see cref="NextStep"/>, but has no side effects it gives a hint to the
        /// next logical step so it can be used to hand hold the user.
        /// </summary>
        /// <param name="puzzle">puzzle to solve</param>
        /// <returns>Hint (data, movie url, comment)</returns>
        public Hint GetHint(int[][] puzzle)
        {
            var nextStep = NextStep(puzzle, false);
            if (nextStep == null)
                return null;

            return new Hint(nextStep.GetLocationPoints(), 
                            nextStep.AsHint(),
                            nextStep.GetName());
        }
        /// <summary>
        /// Figures out the 'grading' of the puzzle given its difficulty score
        /// </summary>
        /// <param name="difficultyScore">result of sum over <see cref="LogicStrategy.GetScore()"/> 
        /// multiplied by how many times it was applied</param>
        /// <returns>grading</returns>
        private Grading CalculateGrading(int difficultyScore)
        {
            if (difficultyScore < SudokuSolverConstants.EasyThreshold)
            {
                return Grading.VeryEasy;
            }

            if (difficultyScore < SudokuSolverConstants.ModerateThreshold)
            {
                return Grading.Easy;
            }

            if (difficultyScore < SudokuSolverConstants.HardThreshold)
            {
                return Grading.Moderate;
            }

            if (difficultyScore < SudokuSolverConstants.ExpertThreshold)
            {
                return Grading.Hard;
            }

            if (difficultyScore < SudokuSolverConstants.DiabolicThreshold)
            {
                return Grading.Expert;
            }

            return Grading.Diabolic;
        }

        /// <summary>
        /// Figures out the difficulty score given the previously applied strategies to solve the puzzle
        /// </summary>
        /// <param name="strategies">strategies applied</param>
        /// <param name="strategyStats">strategies records</param>
        /// <returns>difficulty score </returns>
        private int GetDifficultyScore(LogicStrategy[] strategies, int[][] strategyStats)
        {
            var difficultyScore = 0;

            for (var i = 0; i <= _maxGradingLevel; i++)
            {
                difficultyScore += (strategies[i].GetScore() * strategyStats[i][1]);
            }

            return difficultyScore;
        }
    }
}
