/*
 * Builds Sudoku games from generator puzzles and keeps the active one as CachedSudoku, mirrored
 * into PlayerData.CurrentGame so the player's save includes it. It also keeps each game's move
 * backlog for undo and redo. The last PopCount entries of Moves are undone moves kept for redo
 * until a new move is pushed, which discards them. ErrorStates records the moves that put wrong
 * values on the board, and SetLastValidBoard uses it to roll back to before the first move that is
 * still wrong.
 */
using System;
using System.Linq;
using Assets.BrareNia.ComponentModel;
using Assets.Scripts.Model;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class SudokuController : ObservableObject
    {
        private readonly SudokuGeneratorController _sudokuGeneratorController;
        private readonly PlayerController _playerController;

        public SudokuController(SudokuGeneratorController controller, PlayerController playerController)
        {
            _sudokuGeneratorController = controller;
            _playerController = playerController;
        }

        /// <summary>
        /// A seed that is not an integer is ignored: "42" generates puzzle 42, while "abc" or null
        /// gives an unseeded puzzle.
        /// </summary>
        public SudokuGame CreateGame(Grading difficulty, string seed = null)
        {
            Assets.Sudoku.Sudoku.Classic.Data.Puzzle puzzle;
            int parsedSeed;
            if (string.IsNullOrEmpty(seed) || !int.TryParse(seed, out parsedSeed))
            {
                puzzle = _sudokuGeneratorController.GetSudokuPuzzle(difficulty);
            }
            else
            {
                puzzle = _sudokuGeneratorController.GetSudokuPuzzle(difficulty, parsedSeed);
            }
            return CachedSudoku = CreateGameFromPuzzle(puzzle);
        }
        public SudokuGame CreateDailyChallengeGame(string seedStr = null)
        {
            var puzzle = _sudokuGeneratorController.GetDailyPuzzle(seedStr);
            var game = CreateGameFromPuzzle(puzzle);
            game.IsDailyChallenge = true;
            game.Seed = puzzle.Seed;
            CachedSudoku = game;
            return game;
        }

        /// <summary>
        /// Non-zero puzzle cells become fixed givens. NumberOfPlays starts at size × size and drops
        /// once per given, so a 9×9 board with 30 givens leaves 51 plays. Because this also sets
        /// CachedSudoku, ResetGame replaces the cached game too.
        /// </summary>
        private SudokuGame CreateGameFromPuzzle(Assets.Sudoku.Sudoku.Classic.Data.Puzzle puzzle)
        {
            var size = puzzle.Board.GetLength(0);
            var game = new SudokuGame();

            game.Board = new SudokuCell[size, size];
            game.NumberOfPlays = size * size;

            for (var i = 0; i < size; i++)
            {
                for (var j = 0; j < size; j++)
                {
                    SudokuCell cell;
                    game.Board[i, j] = cell = new SudokuCell
                    {
                        Row = i,
                        Column = j
                    };

                    var val = puzzle.Board[i, j];

                    if (val != 0)
                    {
                        cell.IsPartOfPuzzle = true;
                        cell.Value = val;
                        game.NumberOfPlays--;
                    }
                }
            }
            game.Puzzle = puzzle;
            game.Seed = puzzle.Seed;
            CachedSudoku = game;
            return game;
        }

        public const string CachedSudokuPropertyName = "CachedSudoku";

        private SudokuGame _game;
        public SudokuGame CachedSudoku
        {
            get { return _game; }
            // Also writes PlayerData.CurrentGame, so PlayerController.Save stores the game;
            // setting null removes the saved game. PlayerData must already be loaded.
            set {
                Set(ref _game, value, CachedSudokuPropertyName);
                _playerController.PlayerData.CurrentGame = value;
               }
        }

        public void EndGame()
        {
            // The challenge date is recorded only for a finished daily game whose seed equals
            // today's daily seed, so finishing an older daily does not mark today as played.
            if (CachedSudoku != null && CachedSudoku.IsDailyChallenge && CachedSudoku.IsFinished)
            {
                var seed = _sudokuGeneratorController.GetDailySeed();
                if (seed == CachedSudoku.Seed)
                {
                    _playerController.SetDailyChallengeDate(CachedSudoku);
                }
            }
            CachedSudoku = null;
            _playerController.Save();
        }

        /// <summary>
        /// First removes any mistake already counted for this cell, so checking a cell again never
        /// counts it twice. An empty cell then counts as correct. A wrong value is tied to the last
        /// pushed move, so call this after PushToBacklog.
        /// </summary>
        public void CheckForErrors(SudokuGame game, SudokuCell cell)
        {
            if (cell.HasError)
            {
                game.NumberOfMistakes--;
                cell.HasError = false;
            }

            if (cell.Value == 0) return;

            if (cell.Value != game.Puzzle.Solution[cell.Row, cell.Column])
            {
                game.NumberOfMistakes++;
                cell.HasError = true;
                UpdateErrorStates(game, cell);
            }
        }

        public SudokuMove PushToBacklog(SudokuGame currentGame, SudokuCell activeCell, int value, bool isAnnotationChange, bool isSystemGenerated = false)
        {

            // Clearing a cell that already has no value and no annotations records nothing and
            // returns null.
            if (value == 0 && activeCell.Value == 0 && activeCell.Annotations == 0)
                return null;

            // A new move discards the undone moves, ending any redo.
            if (currentGame.PopCount > 0)
            {
                ClearPoppedMoves(currentGame);
            }

            SudokuMove move;
            // MoveId comes from MovesCount, which only grows, so ids stay unique even after
            // discarded moves are removed from the list.
            currentGame.Moves.Add(move = new SudokuMove
            {
                Row = activeCell.Row,
                Column = activeCell.Column,
                IsAnnotation = isAnnotationChange,
                Value = value,
                OldValue = activeCell.Value,
                OldAnnotations = activeCell.Annotations,
                MoveId = ++currentGame.MovesCount,
                IsSystemGenerated = isSystemGenerated
            });

            return move;
        }

        /// <summary>
        /// Takes the latest move not yet undone: with 5 moves and PopCount 0, it returns index 4
        /// and PopCount becomes 1. With every move already undone the index is -1 and ElementAt
        /// throws.
        /// </summary>
        public SudokuMove GetFromBacklog(SudokuGame currentGame)
        {
            var index = currentGame.Moves.Count - 1 - currentGame.PopCount;
            currentGame.PopCount++;
            return currentGame.Moves.ElementAt(index);
        }

        /// <summary>
        /// Returns the most recently undone move, the redo candidate: with 5 moves and PopCount 2,
        /// the index is 3. With PopCount 0 the index equals Count and null is returned.
        /// </summary>
        public SudokuMove PeekFromBacklog(SudokuGame g)
        {
            var index = g.Moves.Count - 1 - (g.PopCount - 1);

            if (g.Moves.Count <= index || index < 0)
                return null;

            return g.Moves.ElementAt(index);
        }

        /// <summary>
        /// Same index as the peek, but it also decrements PopCount; with PopCount 0, ElementAt
        /// throws.
        /// </summary>
        public SudokuMove NextFromBacklog(SudokuGame g)
        {
            var index = g.Moves.Count - 1 - (g.PopCount - 1);
            var move = g.Moves.ElementAt(index);
            g.PopCount--;
            return move;
        }

        /// <summary>
        /// Removes the last PopCount moves along with any error records they created.
        /// </summary>
        private void ClearPoppedMoves(SudokuGame currentGame)
        {
            for (var i = 0; i < currentGame.PopCount; i++)
            {
                var last = currentGame.Moves.Last();
                currentGame.Moves.Remove(last);
                currentGame.ErrorStates.Remove(last);
            }

            currentGame.PopCount = 0;
        }
        /// <summary>
        /// Finds the first recorded error whose cell is still wrong. If there is none, the records
        /// are stale, so they are cleared and false is returned.
        /// </summary>
        public bool SetLastValidBoard(SudokuGame g, Action applyPrevState)
        {
            if (!g.HasMistakes)
                return false;

            var lastMoveId = -1;


            for (var i = 0; i < g.ErrorStates.Count; i++)
            {
                var m = g.ErrorStates[i];
                if (!g.Board[m.Row, m.Column].HasError)
                    continue;

                lastMoveId = m.MoveId;
                break;
            }

            if (lastMoveId == -1){
                g.ErrorStates.Clear();
                return false;
            }


            // Calls applyPrevState once per move, newest not-yet-undone first, and stops after the
            // move whose id is at or below lastMoveId. With ids 1–6, PopCount 0 and lastMoveId 4,
            // it makes three calls, for ids 6, 5 and 4. The callback itself must undo a move, and
            // an exception from it stops the rollback.
            for (var i = g.Moves.Count - 1 - g.PopCount; i >= 0; i--)
            {
                var m = g.Moves[i];
                
                try
                {
                    applyPrevState();
                }
                catch (Exception)
                {
                    Debug.LogErrorFormat("Last Valid Error - i:{0} ", i);
                    break;
                }

                if (m.MoveId <= lastMoveId)
                    break;
            }

            g.NumberOfMistakes = 0;
            g.ErrorStates.Clear();
            // Drops whatever undone moves the callback built up through PopCount.
            ClearPoppedMoves(g);
            return true;
        }

        private void UpdateErrorStates(SudokuGame game, SudokuCell cell)
        {
            // Keeps only the first recorded value error per cell, ignoring annotation moves.
            var existing = game.ErrorStates.FirstOrDefault(e => e.Column == cell.Column && e.Row == cell.Row && !e.IsAnnotation);
            if (existing != null) return;

            // The error is tied to the most recently pushed move.
            game.ErrorStates.Add(game.Moves.Last());
        }
        
        public SudokuGame ResetGame(SudokuGame currentGame)
        {
            return CreateGameFromPuzzle(currentGame.Puzzle);
        }

        /// <summary>
        /// Does nothing when no game is active.
        /// </summary>
        public void Save()
        {
            if (CachedSudoku == null)
                return;

            _playerController.PlayerData.CurrentGame = CachedSudoku;
            _playerController.Save();
        }

        public void Load()
        {

            // Restores the saved game; this also writes the same value back into PlayerData.
            CachedSudoku = _playerController.PlayerData.CurrentGame;
        }
    }
}
