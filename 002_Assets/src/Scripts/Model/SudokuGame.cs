using System.Collections.Generic;
using Assets.Scripts.Slam.Data;
using Assets.Sudoku.Sudoku.Classic.Data;
using Newtonsoft.Json;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// A game being played: the board of cells over its puzzle, the moves made, mistakes, hints and time.
    /// </summary>
    public class SudokuGame
    {
        public SudokuGame()
        {
            Moves = new List<SudokuMove>();
            ErrorStates = new List<SudokuMove>();
            Metrics = new GameMetrics();
        }

        public SudokuCell[,] Board { get; set; }

        public Puzzle Puzzle { get; set; }

        public long Seed { get; set; }

        public bool IsDailyChallenge { get; set; }

        /// <summary>
        /// Empty cells left.
        /// </summary>
        public int NumberOfPlays { get; set; }

        public int NumberOfMistakes { get; set; }

        [JsonIgnore]
        public bool HasMistakes
        {
            get { return NumberOfMistakes > 0; }
        }

        /// <summary>
        /// Every cell holds a digit.
        /// </summary>
        [JsonIgnore]
        public bool IsFinished
        {
            get { return NumberOfPlays == 0; }
        }

        public List<SudokuMove> Moves { get; set; }

        /// <summary>
        /// The moves that put a wrong digit in a cell, first mistake first.
        /// </summary>
        public List<SudokuMove> ErrorStates { get; set; }

        /// <summary>
        /// How many of the last moves are undone.
        /// </summary>
        public int PopCount { get; set; }

        public int MovesCount { get; set; }

        public int Hints { get; set; }

        /// <summary>
        /// Seconds played.
        /// </summary>
        public float Time { get; set; }

        public GameMetrics Metrics { get; set; }

        /// <summary>
        /// Sent to the other device to go on alone there instead of in coop.
        /// </summary>
        public bool ContinueOffline { get; set; }
    }
}
