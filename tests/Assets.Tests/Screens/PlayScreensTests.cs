// Tests of the play screens, driven as the player drives them: commands to the example's terminal, and the page it prints.
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Storage;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Tests.Game;
using Host;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Assets.Tests.Screens
{
    /// <summary>
    /// Every test starts from the menu and acts only through Terminal commands, then checks the
    /// printed page and the game's view model, storage and notifications.
    /// </summary>
    public class PlayScreensTests : NewPlayerTest
    {
        /// <summary>
        /// Looked up on each use rather than cached, so after Play.Start the tests read whatever
        /// GameViewModel Play.Get returns at that time.
        /// </summary>
        private static GameViewModel _game
        {
            get { return Play.Get<GameViewModel>(); }
        }

        [Fact]
        public void TheMenuShowsTheGradingsAndTheDailyChallengeAndResumeOnlyForASavedGame()
        {
            // Before any game has been saved, the menu offers the daily challenge but no Resume
            // button.
            var menu = Terminal.Do("wait 1");
            Assert.Contains("[DailyChallenge]", menu);
            Assert.DoesNotContain("[Resume]", menu);
            var levels = Terminal.Do("click New");
            // Every Grading value must appear as a button whose label starts with its localised
            // name.
            Assert.All(System.Enum.GetValues(typeof(Grading)).Cast<Grading>(), g => Assert.Contains("[" + g.GetLocalisedString(), levels));

            Assert.Contains("== GamePage ==", Terminal.Do("click Easy"));
            Assert.Contains("== PausePage ==", Terminal.Do("key Escape"));
            Assert.Contains("[Resume]", Terminal.Do("click SaveAndQuit"));
            // Quit and start again, so the Resume button and the Easy grading must come from the
            // saved game rather than from memory.
            PlayerLoop.ApplicationQuit();

            Play.Start();
            Assert.Contains("[Resume]", Terminal.Do("wait 1"));
            Assert.Contains("== GamePage ==", Terminal.Do("click Resume"));
            Assert.Equal(Grading.Easy, Play.Get<GameViewModel>().CurrentGame.Puzzle.Difficulty);
        }

        [Fact]
        public void CellsDigitsPencilEraserUndoRedoAndHintsWorkFromTheGamePage()
        {
            Terminal.Do("click New");
            var page = Terminal.Do("click Easy");
            // The page prints each of the nine rows in the form Row builds, so the printed board
            // can be compared with the view model.
            Assert.All(Enumerable.Range(0, 9), row => Assert.Contains(Row(row), page));
            // Keeping to columns 0 to 7 means the RightArrow step from cells[0] always lands
            // inside the same row.
            var cells = Play.Empty(_game).Where(c => c.Column < 8).ToArray();

            Terminal.Do("click " + Name(cells[0]));
            // RightArrow moves the selection one column to the right, e.g. from "3 4" the page
            // reads "selected: 3 5"; LeftArrow then moves it back onto cells[0].
            Assert.Contains("selected: " + cells[0].Row + " " + (cells[0].Column + 1), Terminal.Do("key RightArrow"));
            Terminal.Do("key LeftArrow");
            page = Terminal.Do("type " + Play.Answer(_game, cells[0]));
            Assert.Contains(Row(cells[0].Row), page);
            Assert.Equal(Play.Answer(_game, cells[0]), cells[0].Value);

            // In pencil mode a digit click adds a mark, printed as "pencil row column: digit",
            // instead of setting the value; the second Pencil click turns the mode off again.
            Assert.Contains("[Pencil (on)]", Terminal.Do("click Pencil"));
            Terminal.Do("click " + Name(cells[1]));
            var mark = Play.Answer(_game, cells[1]);
            Assert.Contains("pencil " + Name(cells[1]) + ": " + mark, Terminal.Do("click " + mark));
            Terminal.Do("click Pencil");

            // Eraser empties cells[0], Undo brings its answer back, and Redo must empty it again,
            // both in the model and in the printed row.
            Terminal.Do("click " + Name(cells[0]));
            Terminal.Do("click eraser");
            Assert.True(cells[0].IsEmpty);
            Terminal.Do("click Undo");
            Assert.Equal(Play.Answer(_game, cells[0]), cells[0].Value);
            page = Terminal.Do("click Redo");
            Assert.Contains(Row(cells[0].Row), page);
            Assert.True(cells[0].IsEmpty);

            Terminal.Do("click " + Name(cells[2]));
            // The hinted cell gets its answer, and the Hint button is expected to read 2 after
            // this first hint of the game.
            Assert.Contains("[Hint: 2]", Terminal.Do("click Hint"));
            Assert.Equal(Play.Answer(_game, cells[2]), cells[2].Value);
        }

        [Fact]
        public void WhilePausedTheDigitAndBackspaceKeysLeaveTheSelectedCell()
        {
            // The answered cell stays selected, so any key that still reached the board while
            // paused would change it.
            var cell = AnswerTheFirstEmptyCellOfAnEasyGame();

            Assert.Contains("== PausePage ==", Terminal.Do("key Escape"));
            // Neither the digit from Play.Wrong nor Backspace may change the cell while the pause
            // page is up.
            Terminal.Do("type " + Play.Wrong(_game, cell));
            Assert.Equal(Play.Answer(_game, cell), cell.Value);
            Terminal.Do("key Backspace");
            Assert.Equal(Play.Answer(_game, cell), cell.Value);
        }

        [Fact]
        public void ThePausePageMendsAndRestartsTheGameAndTheEndPageShowsItsFigures()
        {
            Terminal.Do("click New");
            Terminal.Do("click Very Easy");
            var cells = Play.Empty(_game);
            // A cell in another band and another stack of boxes shares no row, column or box with
            // cells[0]; e.g. if cells[0] is at 1 2, apart needs row and column of at least 3.
            // First throws if no such empty cell exists.
            var apart = Play.Empty(_game).First(c => c.Row / 3 != cells[0].Row / 3 && c.Column / 3 != cells[0].Column / 3);
            Terminal.Do("click Pencil");
            Terminal.Do("click " + Name(apart));
            Terminal.Do("click " + Play.Answer(_game, apart));
            Terminal.Do("click Pencil");
            Terminal.Do("click " + Name(cells[0]));
            Terminal.Do("type " + Play.Wrong(_game, cells[0]));

            Assert.Contains("Very Easy", Terminal.Do("click Pause"));
            // LastValidBoard removes the wrong digit from cells[0] but must keep the pencil mark
            // made on apart.
            Assert.Contains("pencil " + Name(apart) + ": " + Play.Answer(_game, apart), Terminal.Do("click LastValidBoard"));
            Assert.True(cells[0].IsEmpty);
            Terminal.Do("click Pause");
            // ClearAnnotations must leave no pencil mark on the printed page.
            Assert.DoesNotContain("pencil ", Terminal.Do("click ClearAnnotations"));
            Terminal.Do("type " + Play.Answer(_game, cells[0]));
            Terminal.Do("click Pause");
            // Restart returns to an unpaused game in which cells[0] is empty again, although its
            // answer was typed just before.
            Assert.Contains("== GamePage ==", Terminal.Do("click Restart"));
            Assert.False(_game.GamePaused);
            Assert.True(_game.CurrentGame.Board[cells[0].Row, cells[0].Column].IsEmpty);
            Terminal.Do("click Pause");
            Assert.Contains("== GamePage ==", Terminal.Do("click Resume"));

            // Finish returns the page printed after the last digit, which must be the game end
            // page.
            var end = Finish();
            var metrics = _game.CurrentGame.Metrics;
            Assert.Contains("== GameEndPage ==", end);
            // Each figure prints as its label, a newline and the value, in the same formats
            // BoardHelper produces.
            Assert.Contains("Time:\n" + BoardHelper.TimeToPrettyStringWithMilis(_game.CurrentGame.Time), end);
            Assert.Contains("Plays:\n" + metrics.Plays + "\nHints:\n" + metrics.Hints + "\nAnnotations:\n" + metrics.Annotations, end);
            // A finished game is not offered for resuming.
            Assert.DoesNotContain("[Resume]", Terminal.Do("click BackToMenu"));
        }

        [Fact]
        public void TheDailyChallengeIsPlayedFromTheMenuWhichThenShowsItsTimeAndGrading()
        {
            Terminal.Do("wait 1");
            Assert.Contains("Daily challenge", Terminal.Do("click DailyChallenge"));
            Assert.True(_game.CurrentGame.IsDailyChallenge);
            Finish();

            var player = Play.Get<PlayerController>().PlayerData;
            // After the daily challenge, the menu shows its time and grading from the player data,
            // in brackets after the DailyChallenge name.
            Assert.Contains("(DailyChallenge: " + BoardHelper.TimeToPrettyString(player.LastDailyChallengeTime) + " "
                            + player.LastDailyChallengeGrading.GetLocalisedString() + ")", Terminal.Do("click BackToMenu"));
        }

        [Fact]
        public void ASharedLinkStartsItsGameAndTheDebugOptionsAutoStartAndAutoSolve()
        {
            Terminal.Do("click New");
            Terminal.Do("click Moderate");
            // ShareSeedFormat writes the share text to the system copy buffer; its second line is
            // the link the "link" command opens, which must rebuild the same board.
            var board = _game.CurrentGame.Puzzle.PrettyBoardString;
            ShareService.ShareSeedFormat(_game.CurrentGame);
            Terminal.Do("click Pause");
            Terminal.Do("click Quit");
            Assert.Contains("== GamePage ==", Terminal.Do("link " + GUIUtility.systemCopyBuffer.Split('\n')[1]));
            Assert.Equal(board, _game.CurrentGame.Puzzle.PrettyBoardString);
            PlayerLoop.ApplicationQuit();

            // AutoStart is set only around this start and reset in the finally block, so later
            // starts in the run are not affected.
            GameScene.AutoStart = true;
            try
            {
                Play.Start();
            }
            finally
            {
                GameScene.AutoStart = false;
            }
            // With AutoStart, the first page after starting is a Very Easy game rather than the
            // menu.
            Assert.Contains("== GamePage ==\nVery Easy", Terminal.Do("wait 1"));
            var page = Terminal.Do("click Autosolve");
            Assert.Single(Play.Empty(_game));
            // Counts the '.' characters over all printed "board " lines; Autosolve must leave
            // exactly one empty cell, both in the model and on the page.
            Assert.Equal(1, page.Split('\n').Where(l => l.StartsWith("board ")).Sum(l => l.Count(c => c == '.')));
        }

        [Fact]
        public void APopupsAnswerReachesTheCaller()
        {
            Terminal.Do("click New");
            Terminal.Do("click Easy");
            // Three hints on three cells come first; the fourth Hint then opens a popup instead of
            // hinting at once.
            foreach (var cell in Play.Empty(_game).Take(3))
            {
                Terminal.Do("click " + Name(cell));
                Terminal.Do("click Hint");
            }
            Assert.Contains("-- popup --", Terminal.Do("click Hint"));
            // Cancel closes the popup and leaves the hint count at 0; only PopupOk passes the
            // answer back, after which the Hint button reads 3.
            Assert.DoesNotContain("-- popup --", Terminal.Do("click PopupCancel"));
            Assert.Equal(0, _game.HintCount);
            Terminal.Do("click Hint");
            Assert.Contains("[Hint: 3]", Terminal.Do("click PopupOk"));
        }

        [Fact]
        public void SentToTheBackgroundTheGameIsSavedAndBackInFrontItGoesOnWithTheReminderScheduledAgain()
        {
            var cell = AnswerTheFirstEmptyCellOfAnEasyGame();

            // Sending the game to the background must save the entered value to the stored player
            // data and leave exactly one pending reminder.
            Terminal.Do("background");
            Assert.Equal(cell.Value, Play.Get<PlayerDataStorage>().Load().CurrentGame.Board[cell.Row, cell.Column].Value);
            var reminder = Play.Get<NotificationDataStorage>().Load().PendingNotifications.Single();
            // The notifications scheduled before coming back are kept, so any new one can be found
            // by set difference afterwards.
            var scheduled = NPBinding.NotificationService.ScheduledNotifications.ToList();
            var page = Terminal.Do("front");
            Assert.Contains(Row(cell.Row), page);
            Assert.False(_game.GamePaused);
            // Coming to the front must cancel the stored reminder and schedule exactly one new
            // notification whose fire date is still ahead.
            Assert.DoesNotContain(NPBinding.NotificationService.ScheduledNotifications, n => n.Id == reminder);
            Assert.True(NPBinding.NotificationService.ScheduledNotifications.Except(scheduled).Single().FireDate > System.DateTime.Now);
        }

        /// <summary>
        /// Starts an Easy game and enters the answer of its first empty cell, which stays selected.
        /// </summary>
        private SudokuCell AnswerTheFirstEmptyCellOfAnEasyGame()
        {
            Terminal.Do("click New");
            Terminal.Do("click Easy");
            var cell = Play.Empty(_game)[0];
            Terminal.Do("click " + Name(cell));
            Terminal.Do("type " + Play.Answer(_game, cell));
            return cell;
        }

        /// <summary>
        /// Fills the empty cells with their answers, a click on the cell and the digit's key each.
        /// </summary>
        private string Finish()
        {
            // Play.Empty is read once, before any cell is filled; when there is no empty cell the
            // result is "".
            var page = "";
            foreach (var cell in Play.Empty(_game))
            {
                Terminal.Do("click " + Name(cell));
                page = Terminal.Do("type " + Play.Answer(_game, cell));
            }
            return page;
        }

        /// <summary>
        /// Row, then column, with a single space between, which is how the terminal names a cell,
        /// e.g. "2 7".
        /// </summary>
        private static string Name(SudokuCell cell)
        {
            return cell.Row + " " + cell.Column;
        }

        /// <summary>
        /// A board row as the page prints it.
        /// </summary>
        private string Row(int row)
        {
            var cells = Enumerable.Range(0, 9).Select(c => _game.CurrentGame.Board[row, c]);
            // E.g. a row holding 5, 3, then seven empty cells prints as "board 0: 5 3 . . . . . .
            // .".
            return "board " + row + ": " + string.Join(" ", cells.Select(c => c.IsEmpty ? "." : c.Value.ToString()));
        }
    }
}
