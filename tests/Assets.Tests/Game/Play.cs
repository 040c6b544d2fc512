using System;
using System.IO;
using System.Linq;
using Assets.BrareNia.Ioc;
using Assets.Scripts.Model;
using Assets.Scripts.ViewModels;
using Host;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace Assets.Tests.Game
{
    /// <summary>
    /// Starts the game as the player does: the example's scene on the Unity stand-in, with a data folder of its own.
    /// </summary>
    internal static class Play
    {
        public static void NewPlayer()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sudoku-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = folder;
        }

        public static void Start()
        {
            GameScene.Load();
            PlayerLoop.Frame();
        }

        public static T Get<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        /// <summary>
        /// Selects the cell and sets the digit, as a click on the cell and then on a number button do.
        /// </summary>
        public static void Set(GameViewModel game, SudokuCell cell, int digit)
        {
            game.SelectedCell = cell;
            game.SetNumber(digit);
            PlayerLoop.Frame();
        }

        /// <summary>
        /// Fills every empty cell with its answer, a second of play apart.
        /// </summary>
        public static void Solve(GameViewModel game)
        {
            foreach (var cell in Empty(game))
            {
                PlayerLoop.Run(1);
                Set(game, cell, Answer(game, cell));
            }
        }

        public static SudokuCell[] Empty(GameViewModel game)
        {
            return game.CurrentGame.Board.Cast<SudokuCell>().Where(c => c.IsEmpty).ToArray();
        }

        public static int Answer(GameViewModel game, SudokuCell cell)
        {
            return game.CurrentGame.Puzzle.Solution[cell.Row, cell.Column];
        }

        public static int Wrong(GameViewModel game, SudokuCell cell)
        {
            return Answer(game, cell) % 9 + 1;
        }
    }

    /// <summary>
    /// A store that answers paid, for a test whose job needs the full version bought; the stand-in's store, which
    /// answers unpaid, is back once this is disposed.
    /// </summary>
    internal sealed class PaidBilling : Billing, IDisposable
    {
        private readonly Billing _unpaid = NPBinding.Billing;

        public PaidBilling()
        {
            NPBinding.Billing = this;
        }

        public override void BuyProduct(string productIdentifier, Action<bool, string> onCompletion)
        {
            onCompletion(true, null);
        }

        public void Dispose()
        {
            NPBinding.Billing = _unpaid;
        }
    }

    /// <summary>
    /// Each test starts the game for a new player and quits it at the end.
    /// </summary>
    public abstract class NewPlayerTest : IDisposable
    {
        protected NewPlayerTest()
        {
            Play.NewPlayer();
            Play.Start();
        }

        public void Dispose()
        {
            PlayerLoop.ApplicationQuit();
        }
    }
}
