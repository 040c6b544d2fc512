// A second copy of the game for the coop tests: it loads the example's scene in a process of its own, runs the player
// loop in real time and plays the commands read from standard input through the game's view models, as the coop
// screens call them. It answers with one line per result or event on standard output.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Ioc;
using Assets.BrareNia.Multiplayer;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using Host;
using UnityEngine;

namespace CoopPeer
{
    /// <summary>
    /// The reader thread and the main loop share only the command queue; every game call runs on
    /// the main thread, between player loop frames.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Filled by the reader thread and drained only by the main loop, so a command runs between
        /// frames.
        /// </summary>
        private static readonly ConcurrentQueue<string> Commands = new ConcurrentQueue<string>();
        /// <summary>
        /// Made on the first "p2p" command and reused after that, so its MessageReceived handler is
        /// attached once.
        /// </summary>
        private static P2PSessionService<string> _session;

        public static void Main()
        {
            // A background thread, so a ReadLine waiting for input does not keep the process
            // alive; when standard input ends it queues "exit", which shuts the peer down.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    Commands.Enqueue(line);
                }
                Commands.Enqueue("exit");
            }) { IsBackground = true }.Start();

            GameScene.Load();
            // Attached once, after the scene is loaded; each game end prints "ended".
            Get<GameViewModel>().GameEnd += (s, e) => Say("ended");
            while (true)
            {
                string command;
                // All queued commands run before the next frame; "exit" quits the application and
                // returns, so commands queued after it are dropped.
                while (Commands.TryDequeue(out command))
                {
                    if (command == "exit")
                    {
                        PlayerLoop.ApplicationQuit();
                        return;
                    }
                    // Split on single spaces: the first word picks the case below, and the other
                    // words are read by position.
                    Run(command.Split(' '));
                }
                PlayerLoop.Frame();
                Thread.Sleep(10);
            }
        }

        private static T Get<T>()
        {
            return SimpleIoc.Default.GetInstance<T>();
        }

        private static void Say(string line)
        {
            Console.WriteLine(line);
        }

        private static void Run(string[] command)
        {
            var game = Get<GameViewModel>();
            var coop = Get<MultiplayerViewModel>();
            // A word matching no case runs nothing and prints nothing.
            switch (command[0])
            {
                case "create":
                    // "create <grading> public" or any other third word, which makes the match
                    // private. It prints the match code, waits for a second player, then starts
                    // the generated puzzle as its creator.
                    coop.IsPublic = command[2] == "public";
                    coop.LevelSelected = command[1].GetValue<Grading>();
                    coop.RequestMatchCode(() =>
                    {
                        Say("code " + coop.MatchCode);
                        coop.WaitForPlayer(() => Started(coop.GenerateAndSendSudoku(), true, SudokuRemoteGameType.CreatedCoop), () => Say("error"));
                    }, () => Say("error"), coop.LevelSelected);
                    break;
                case "join":
                    coop.Join(command[1], Joined, () => Say("error"));
                    break;
                case "continue":
                    // Prints "valid True" or "valid False"; only a valid last match is joined
                    // again, with the match key saved in the player data.
                    Get<MultiplayerController>().CheckIfLastMatchIsValid(valid =>
                    {
                        Say("valid " + valid);
                        if (valid)
                        {
                            coop.Join(Get<PlayerController>().PlayerData.LastMatchKey, Joined, () => Say("error"));
                        }
                    });
                    break;
                case "lobby":
                    coop.GetMatches(rooms => Say("rooms " + string.Join(" ", rooms.Select(r => r.Code))));
                    break;
                case "set":
                    // "set row column digit" selects the cell, enters the digit through the view
                    // model and prints "ok".
                    game.SelectedCell = game.CurrentGame.Board[int.Parse(command[1]), int.Parse(command[2])];
                    game.SetNumber(int.Parse(command[3]));
                    Say("ok");
                    break;
                case "undo":
                    game.ApplyPrevState();
                    Say("ok");
                    break;
                case "quit":
                    game.EndGame();
                    Say("ok");
                    break;
                case "board":
                    Say("board " + Board(game.CurrentGame));
                    break;
                case "p2p":
                    if (_session == null)
                    {
                        _session = new P2PSessionService<string>(Get<IP2PService>(), null);
                        _session.MessageReceived += message => Say("p2p " + message);
                    }
                    _session.Send(command[1]);
                    break;
                case "stats":
                    // Prints the count of remote games completed and whether a game is ongoing.
                    Say("stats " + Get<MetricsController>().Metrics.RemoteGamesCompleted + " " + game.GameOngoing);
                    break;
            }
        }

        private static void Joined(SudokuGame joined)
        {
            // A game marked ContinueOffline is played as a local game, logged as a device switch,
            // and printed as "offline" instead of starting a coop session.
            if (joined.ContinueOffline)
            {
                Get<GameViewModel>().InitGame(joined);
                Log.Instance.RemoteGameStart(SudokuRemoteGameType.SwitchDevice, joined.Puzzle.Difficulty);
                Say("offline " + Board(joined));
                return;
            }
            Started(joined, false, SudokuRemoteGameType.Joined);
        }

        private static void Started(SudokuGame started, bool created, SudokuRemoteGameType type)
        {
            var game = Get<GameViewModel>();
            if (created)
            {
                // The creator's game starts with its hint count set to 0.
                started.Hints = 0;
            }
            game.InitRemoteGame(started, created, Get<MultiplayerViewModel>().IsPublic);
            game.RemoteGame.RemoteGameStateChanged += state => Say("state " + state);
            Log.Instance.RemoteGameStart(type, started.Puzzle.Difficulty);
            Say("started " + Board(started));
        }

        public static string Board(SudokuGame game)
        {
            // Enumerating a two-dimensional array runs row by row, so the string lists the values
            // in row-major order with no separators.
            return string.Concat(game.Board.Cast<SudokuCell>().Select(c => c.Value));
        }
    }
}
