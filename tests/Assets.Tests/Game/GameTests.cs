using System;
using System.Linq;
using System.Threading;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Storage;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;
using Xunit;

namespace Assets.Tests.Game
{
    /// <summary>
    /// The game's jobs, played through the registered view models and controllers as the screens call them.
    /// </summary>
    public class GameTests : IDisposable
    {
        public GameTests()
        {
            Play.NewPlayer();
            Play.Start();
        }

        public void Dispose()
        {
            PlayerLoop.ApplicationQuit();
        }

        private static SudokuCell[] Empty(GameViewModel game)
        {
            return game.CurrentGame.Board.Cast<SudokuCell>().Where(c => c.IsEmpty).ToArray();
        }

        [Fact]
        public void StartLoadsNothingAtFirstRunAndASecondStartReadsBackWhatTheFirstSaved()
        {
            Assert.Null(Play.Get<SudokuController>().CachedSudoku);
            Assert.Equal(1, Play.Get<MetricsController>().Metrics.Openings);

            var game = Play.Get<GameViewModel>();
            Assert.True(game.StartGame(Grading.VeryEasy));
            Play.Set(game, Empty(game)[0], Play.Answer(game, Empty(game)[0]));
            Play.Get<PlayerController>().PlayerData.Settings.ShowTimer = false;
            Play.Get<SudokuGeneratorController>().GetSudokuPuzzle(Grading.Easy);
            Assert.True(SpinWait.SpinUntil(() => Play.Get<SudokuGeneratedStorage>().Load() != null, 60000));
            var generated = Play.Get<SudokuGeneratedStorage>().Load()[Grading.Easy].First.Value;
            PlayerLoop.ApplicationQuit();

            Play.Start();
            Assert.False(Play.Get<PlayerController>().PlayerData.Settings.ShowTimer);
            Assert.Equal(2, Play.Get<MetricsController>().Metrics.Openings);
            var saved = Play.Get<SudokuController>().CachedSudoku;
            Assert.Equal(game.CurrentGame.Puzzle.PrettyBoardString, saved.Puzzle.PrettyBoardString);
            Assert.Single(saved.Moves);
            Assert.Equal(generated.PrettyBoardString, Play.Get<SudokuGeneratorController>().GetSudokuPuzzle(Grading.Easy).PrettyBoardString);
        }

        [Fact]
        public void NewGameHasTheGradingAndItsGivensFixed()
        {
            var game = Play.Get<GameViewModel>();
            Assert.True(game.StartGame(Grading.Hard));

            Assert.Equal(Grading.Hard, game.CurrentGame.Puzzle.Difficulty);
            var given = game.CurrentGame.Board.Cast<SudokuCell>().First(c => !c.IsEmpty);
            Assert.True(given.IsPartOfPuzzle);
            var value = given.Value;
            Play.Set(game, given, value % 9 + 1);
            Assert.Equal(value, given.Value);
            Assert.Equal(Empty(game).Length, game.CurrentGame.NumberOfPlays);
        }

        [Fact]
        public void PlayCountsMistakesAndTheLastRightDigitEndsTheGame()
        {
            var game = Play.Get<GameViewModel>();
            var ended = 0;
            game.GameEnd += (s, e) => ended++;
            game.StartGame(Grading.VeryEasy);
            var cells = Empty(game);

            Play.Set(game, cells[0], Play.Wrong(game, cells[0]));
            Assert.Equal(1, game.CurrentGame.NumberOfMistakes);
            Assert.True(cells[0].HasError);
            game.ClearCell();
            Assert.True(cells[0].IsEmpty);
            Assert.False(cells[0].HasError);
            Assert.Equal(0, game.CurrentGame.NumberOfMistakes);

            foreach (var cell in cells)
            {
                PlayerLoop.Run(1);
                Play.Set(game, cell, Play.Answer(game, cell));
            }

            Assert.Equal(1, ended);
            Assert.False(game.GameOngoing);
            var metrics = Play.Get<MetricsController>().Metrics;
            Assert.Equal(1, metrics.GamesCompleted);
            Assert.True(metrics.GradingTimes[Grading.VeryEasy].BestTime >= cells.Length);
            Assert.Null(Play.Get<SudokuController>().CachedSudoku);
        }

        [Fact]
        public void PencilTogglesAnnotationsAndAPlacedDigitClearsThemAround()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cell = Empty(game)[0];
            var digit = Play.Answer(game, cell);
            var neighbour = Empty(game).First(c => c != cell && (c.Row == cell.Row || c.Column == cell.Column));

            game.PencilEnabled = true;
            Play.Set(game, cell, 3);
            Play.Set(game, cell, 5);
            Play.Set(game, cell, 3);
            Assert.Equal(1 << 4, cell.Annotations);
            Assert.True(cell.IsEmpty);
            Play.Set(game, neighbour, digit);
            Assert.True(neighbour.HasAnnotation(digit));

            game.PencilEnabled = false;
            Play.Set(game, cell, digit);
            Assert.True(game.Settings.AutoDeleteAnnotations);
            game.CurrentGame.Board.ProcessAdjacent((c, inSquare) => game.CheckIfAnnotationClearIsNeeded(cell, c), cell.Row, cell.Column);
            Assert.Equal(0, cell.Annotations);
            Assert.False(neighbour.HasAnnotation(digit));
        }

        [Fact]
        public void UndoAndRedoWalkTheMoves()
        {
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.Easy);
            var cells = Empty(game);
            Play.Set(game, cells[0], Play.Answer(game, cells[0]));
            Play.Set(game, cells[1], Play.Answer(game, cells[1]));
            Assert.True(game.CanGoBack);
            Assert.False(game.CanGoForward);

            game.ApplyPrevState();
            Assert.True(cells[1].IsEmpty);
            game.ApplyPrevState();
            Assert.True(cells[0].IsEmpty);
            Assert.False(game.CanGoBack);
            Assert.True(game.CanGoForward);

            game.ApplyNextState();
            Assert.Equal(Play.Answer(game, cells[0]), cells[0].Value);
            Assert.True(game.CanGoBack);
            Assert.True(game.CanGoForward);
        }
    }
}
