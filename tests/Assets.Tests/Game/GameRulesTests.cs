/*
 * Checks game rules through GameViewModel for a new player: mistakes counted per cell, the return
 * to the last valid board, redo dropped by a new move, completion only with a correct board,
 * achievement progress by grading and from game services, and bundled puzzles as the supply before
 * anything is generated. Helpers on Play pick empty cells, their answers and wrong digits.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;
using Xunit;
using VoxelBusters.NativePlugins;

namespace Assets.Tests.Game
{
    /// <summary>
    /// The rules the game's jobs rest on: mistakes, the backlog, completion, achievements and the puzzle supply.
    /// </summary>
    public class GameRulesTests : NewPlayerTest
    {
        [Fact]
        public void MistakesAreCountedOncePerCellAndTheLastValidBoardGoesBackToBeforeTheFirstOneStanding()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cells = Play.Empty(game);
            // Two wrong digits in a row on the same cell count as one mistake and one error state;
            // the second digit differs from both the answer and the first wrong digit.
            Play.Set(game, cells[0], Play.Wrong(game, cells[0]));
            Play.Set(game, cells[0], Enumerable.Range(1, 9).First(d => d != Play.Answer(game, cells[0]) && d != cells[0].Value));
            Assert.Equal(1, game.CurrentGame.NumberOfMistakes);
            Assert.Single(game.CurrentGame.ErrorStates);

            Play.Set(game, cells[0], Play.Answer(game, cells[0]));
            Play.Set(game, cells[1], Play.Answer(game, cells[1]));
            // The board now holds right, right, wrong, wrong, right, so two mistakes stand, in
            // cells[2] and cells[3].
            Play.Set(game, cells[2], Play.Wrong(game, cells[2]));
            Play.Set(game, cells[3], Play.Wrong(game, cells[3]));
            Play.Set(game, cells[4], Play.Answer(game, cells[4]));
            Assert.Equal(2, game.CurrentGame.NumberOfMistakes);

            // Goes back to before cells[2], the first mistake still standing. cells[2] to cells[4]
            // are emptied, cells[0] and cells[1] are kept, no mistakes or error states remain, and
            // no redo is left.
            game.ProcessToLastValidBoard();

            Assert.Equal(Play.Answer(game, cells[1]), cells[1].Value);
            Assert.True(cells[2].IsEmpty && cells[3].IsEmpty && cells[4].IsEmpty);
            Assert.Equal(0, game.CurrentGame.NumberOfMistakes);
            Assert.Empty(game.CurrentGame.ErrorStates);
            Assert.False(game.CanGoForward);
        }

        [Fact]
        public void ANewMoveAfterUndoDropsTheUndoneMoves()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cells = Play.Empty(game);
            Play.Set(game, cells[0], Play.Answer(game, cells[0]));
            Play.Set(game, cells[1], Play.Answer(game, cells[1]));
            // Undoes cells[1]. The new move on cells[2] takes its place in Moves and resets
            // PopCount, so redo is gone and one more undo empties cells[2] while cells[1] stays
            // empty.
            game.ApplyPrevState();

            Play.Set(game, cells[2], Play.Answer(game, cells[2]));

            Assert.Equal(new[] { cells[0].Column, cells[2].Column }, game.CurrentGame.Moves.Select(m => m.Column));
            Assert.Equal(0, game.CurrentGame.PopCount);
            Assert.False(game.CanGoForward);
            game.ApplyPrevState();
            Assert.True(cells[2].IsEmpty);
            Assert.True(cells[1].IsEmpty);
        }

        [Fact]
        public void AFullBoardWithARepeatedDigitIsNotComplete()
        {
            var game = Play.Get<GameViewModel>();
            var ended = 0;
            game.GameEnd += (s, e) => ended++;
            game.StartGame(Grading.VeryEasy);
            var cells = Play.Empty(game);
            Play.Set(game, cells[0], Play.Wrong(game, cells[0]));
            // Fills every other empty cell, which leaves a full board with one wrong digit.
            // IsFinished is then true, yet GameEnd is raised only once that digit is corrected.
            foreach (var cell in cells.Skip(1))
            {
                Play.Set(game, cell, Play.Answer(game, cell));
            }

            Assert.True(game.CurrentGame.IsFinished);
            Assert.Equal(0, ended);
            Play.Set(game, cells[0], Play.Answer(game, cells[0]));
            Assert.Equal(1, ended);
        }

        [Fact]
        public void AchievementsFollowTheirOwnGradingAndOneReportedByTheGameServicesIsKeptOnce()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.VeryEasy);
            var achievements = Play.Get<AchievementController>().Achievements;
            // Starting a VeryEasy game moves only the VeryEasy play-count achievement and not the
            // Easy one.
            Assert.Equal(1, achievements.Single(a => a.Id == "PlayXOfGradingAchievementVeryEasy10").Progress);
            Assert.Equal(0, achievements.Single(a => a.Id == "PlayXOfGradingAchievementEasy10").Progress);
            PlayerLoop.ApplicationQuit();

            // Game services report this achievement at 100 before the restart. The finally block
            // removes it whatever happens so it does not carry into other tests.
            NPBinding.GameServices.AchievementProgress["ShareAGameAchievement5"] = 100;
            try
            {
                Play.Start();
            }
            finally
            {
                NPBinding.GameServices.AchievementProgress.Remove("ShareAGameAchievement5");
            }

            // After Start the achievement appears exactly once among the player's achievements and
            // counts as completed.
            Assert.Single(Play.Get<PlayerController>().PlayerData.Achievements, "ShareAGameAchievement5");
            Assert.True(Play.Get<AchievementController>().Achievements.Single(a => a.Id == "ShareAGameAchievement5").IsCompleted);
        }

        [Fact]
        public void WithNothingGeneratedYetPuzzlesComeFromTheBundledOnesOverAndOver()
        {
            var generator = Play.Get<SudokuGeneratorController>();
            // Five Hard requests are made with nothing generated yet. Each returns a bundled
            // puzzle of that grading, and the first two differ.
            var boards = Enumerable.Range(0, 5).Select(i => generator.GetSudokuPuzzle(Grading.Hard)).ToList();

            Assert.All(boards, p => Assert.True(p.IsDefultPuzzle && p.Difficulty == Grading.Hard));
            Assert.NotEqual(boards[0].PrettyBoardString, boards[1].PrettyBoardString);
        }
    }
}
