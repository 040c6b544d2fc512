/*
 * Holds a 9x9 Sudoku board and its solution as [row, column] grids, along with the generation
 * seed, the grading and a flag, all marked for Newtonsoft JSON serialization. Constructors that
 * take flat arrays convert them with ConvertArray. The pretty string properties flatten the grids
 * back into text on every read, one character per cell for values 0–9. A Seed of -1 marks a puzzle
 * with no recorded seed.
 */
namespace Assets.Sudoku.Sudoku.Classic.Data {
    using Assets.Sudoku.Sudoku.Solver.Data;
    using Newtonsoft.Json;
    using Assets.BrareNia.Core;
    using UnityEngine;

    /// <summary>
    /// A SuDoKu puzzle is a 9x9 grid with numbers
    /// </summary>
    public class Puzzle {
        /// <summary>
        /// Puzzle constructor taking a board and its solution; only the seed is initialized
        /// </summary>
        public Puzzle(int[][] board, int[][] solution) {
            Seed = -1;
        }

        /// <summary>
        /// Empty puzzle constructor
        /// </summary>
        public Puzzle() {
            Seed = -1;
        }

        /// <summary>
        /// This is the only constructor that stores a given seed and sets IsDefultPuzzle
        /// explicitly. Of the others, only the three-argument flat-array one sets Difficulty.
        /// </summary>
        public Puzzle(int[] generatedPuzzle, int[] puzzleSolution, Grading difficulty,int seed) {

            this.Board = ConvertArray(generatedPuzzle);
            this.Solution = ConvertArray(puzzleSolution);
            this.Seed = seed;
            this.Difficulty = difficulty;
            this.IsDefultPuzzle = false;
        }

        public Puzzle(int[] generatedPuzzle, int[] puzzleSolution) {
            this.Board = ConvertArray(generatedPuzzle);
            this.Solution = ConvertArray(puzzleSolution);
            Seed = -1;
        }

        public Puzzle(int[] generatedPuzzle, int[] puzzleSolution, Grading difficulty) {
            this.Board = ConvertArray(generatedPuzzle);
            this.Solution = ConvertArray(puzzleSolution);            
            this.Difficulty = difficulty;
            Seed = -1;
        }
        /// <summary>
        /// Puzzle Board
        /// </summary>
        [JsonProperty("Board")]
        public int[,] Board { get; private set; }


        /// <summary>
        /// Puzzle Solution
        /// </summary>
        [JsonProperty("Solution")]
        public int[,] Solution { get; private set; }


        /// <summary>
        /// Seed used to create this puzzle
        /// </summary>
        [JsonProperty("Seed")]
        public long Seed { get; set; }
        
        [JsonProperty("Difficulty")]
        public Grading Difficulty { get; private set; }

        /// <summary>
        /// Computed on every read and also written to JSON, so serialized output carries a readable
        /// copy of the board.
        /// </summary>
        [JsonProperty("PrettyBoardString")]
        public string PrettyBoardString {
            get {
                return ConvertBoardToString(Board);
            }
        }

        [JsonProperty("PrettySolutionString")]
        public string PrettySolutionString {
            get {
                return ConvertBoardToString(Solution);
            }
        }

        [JsonProperty("isDefultPuzzle")]
        public bool IsDefultPuzzle { get; set; }

        /// <summary>
        /// Fills the grid row by row from a flat array, so index 10 lands at [1,1]. The array needs
        /// at least 81 entries or an IndexOutOfRangeException is thrown; entries beyond 81 are
        /// ignored.
        /// </summary>
        int[,] ConvertArray(int[] array) {
            int[,] board = new int[9, 9];

            var arrayIndex = 0;
            for (var row = 0; row < 9; row++) {
                for (var column = 0; column < 9; column++) {
                    board[row, column] = array[arrayIndex++];
                }
            }
            return board;
        }


        /// <summary>
        /// Reads row by row with no separators. Empty cells (0) become '.' and other values are
        /// appended as their decimal text, so a first row of 5 followed by eight zeros starts
        /// "5........".
        /// </summary>
        string ConvertBoardToString(int[,] board) {
            var prettyString = string.Empty;
            for (var row = 0; row < 9; ++row) {
                for (var column = 0; column < 9; ++column) {
                    var value = board[row, column];
                    if(value == 0) {
                        prettyString += ".";
                    } else {
                        prettyString += value;
                    }
                }
            }

            return prettyString;
        }
    }
}
