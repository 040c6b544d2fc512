// The option pages played from the terminal on the example's scene: settings, themes and emblems with their locks,
// statistics, achievements, leaderboards and about.
using System;
using System.IO;
using System.Linq;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Resources.Data;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using Assets.Tests.Game;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Assets.Tests.Screens
{
    /// <summary>
    /// Each test drives the option pages only through Terminal commands, then checks what the page
    /// printed, the saved player data or the audio, theme and billing state those clicks reach.
    /// </summary>
    public class OptionScreensTests : NewPlayerTest
    {
        /// <summary>
        /// Names of bool properties of PlayerSettings, read back by reflection in Setting; each
        /// name plus "_Title" is also the string resource key whose text labels that row, which is
        /// how the test clicks it.
        /// </summary>
        private static readonly string[] Settings =
        {
            "IsFullscreen", "ShowTimer", "AutoDeleteAnnotations", "ShowNumberCounter", "DisableNumberButtonOnComplete",
            "HighlightBoard", "HighlightSameValues", "ShowBoardErrors", "DisableHints", "EnablePuzzleBackground"
        };

        [Fact]
        public void EachSettingRowTogglesAndIsSavedTheSliderSetsTheMusicAndAKeyBindingTakesTheNextKey()
        {
            Terminal.Do("click Settings");
            // The snapshot is taken once the page is open but before any row is clicked, so the
            // check after the restart can expect each flag flipped exactly once.
            var before = Settings.Select(s => Setting(Play.Get<PlayerController>().PlayerData, s)).ToArray();
            foreach (var setting in Settings)
            {
                // A row is addressed by its shown, localised title rather than by its setting
                // name.
                Terminal.Do("click " + ResourceManager.GetString(setting + "_Title"));
            }
            Terminal.Do("slide MusicVolume 0.25");
            Assert.Equal(0.25f, AudioService.Instance.BgSource.volume);
            // Clicking HintKey leaves the page waiting for a key; the very next key press, F here,
            // becomes the binding and the prompt goes away.
            Assert.Contains("Press a key", Terminal.Do("click HintKey"));
            var page = Terminal.Do("key F");
            Assert.Contains("[HintKey: Hint Key F]", page);
            Assert.DoesNotContain("Press a key", page);

            // Quitting and starting again makes the later checks read what was saved, since
            // PlayerData is fetched anew from the restarted game.
            PlayerLoop.ApplicationQuit();
            Play.Start();
            var saved = Play.Get<PlayerController>().PlayerData;
            // Assert.Equal compares the two sequences in order, so every setting must read the
            // opposite of its value in the snapshot.
            Assert.Equal(before.Select(v => !v), Settings.Select(s => Setting(saved, s)));
            Assert.Equal(0.25f, saved.Settings.BgMusicVolume);
            Assert.Equal(KeyCode.F, saved.KeyBindings.Hint);
        }

        [Fact]
        public void TheLanguageButtonChangesEveryShownText()
        {
            // The English pairs are captured before the Spanish file exists, so they are the
            // values the page shows before the language changes.
            var english = ResourceManager.Instance.StringResources.GetAllValues().ToList();
            // Builds a Spanish strings file with one "key=ES value" line per entry; the entries
            // are joined with "\n", so newlines inside a value are swapped for "<br>" to keep each
            // entry on a single line.
            Resources.Register("Data/Strings/es/strings", new TextAsset(string.Join("\n",
                english.Select(s => s.Key + "=ES " + s.Value.Replace("\n", "<br>")))) { name = "strings" });
            try
            {
                Terminal.Do("click Settings");
                // Only Text components whose text equals some English resource value are kept,
                // which leaves out texts the page fills with other values.
                var shown = PageNavigationService.Pages.Single(p => p.name == "SettingsPage").GetComponentsInChildren<Text>()
                    .Where(t => english.Any(s => s.Value == t.text)).ToList();
                var before = shown.Select(t => t.text).ToList();
                var after = Terminal.Do("click Language");

                // Guards against a trivial pass: the equality check below proves nothing if few or
                // no texts matched.
                Assert.True(shown.Count > 20);
                // The same component objects are read again after the click, so each of them must
                // now show its old text with the "ES " prefix, in the same order.
                Assert.Equal(before.Select(v => "ES " + v), shown.Select(t => t.text));
                Assert.Contains("ES " + before[0], after);
                Assert.Contains("Español", after);
            }
            finally
            {
                // Restores English even when an assertion fails, so later tests read English
                // texts.
                ResourceManager.Instance.SetCurrentLanguage(Languages.English);
            }
        }

        [Fact]
        public void ThemesAndEmblemsChangeTheLookAndLockedOnesGoThroughAnAdOrTheUnpaidFullVersion()
        {
            // Counts ad starts through the Vungle event; the handler is removed in the finally
            // block so ads shown by later tests are not counted here.
            var ads = 0;
            Action<string> played = placement => ads++;
            Vungle.onAdStartedEvent += played;
            try
            {
                Terminal.Do("click Settings");
                Terminal.Do("click ThemesTab");
                // Clicking the locked Pink theme only offers the video; the theme stays Default
                // until an ad has played.
                Assert.Contains("Watch a short video to unlock this for free.", Terminal.Do("click Pink"));
                Assert.Equal("Default", ThemeService.Current.CurrentTheme.Id);
                Terminal.Do("click Watch");
                Assert.Equal(1, ads);
                Assert.Equal("Pink", Play.Get<PlayerController>().PlayerData.Theme);
                // The settings page header's colour must follow the accent of whatever theme is
                // current after the unlock.
                var header = Play.Get<PageNavigationService>().GetPage<SettingsPage>().Header.GetComponent<Image>();
                Assert.Equal(ThemeService.Current.CurrentTheme.Accent, header.color);

                Terminal.Do("click EmblemsTab");
                // Japanese is a full-version emblem; "Get it" without a paid purchase must leave
                // the full version unacquired and the emblem at Numbers.
                Assert.Contains("This is part of the full version.", Terminal.Do("click Japanese"));
                Terminal.Do("click Get it");
                var data = Play.Get<PlayerController>().PlayerData;
                Assert.False(data.SuperZenkaiAcquired);
                Assert.Equal(SudokuEmblemsType.Numbers, data.Settings.Emblem);
                // Letters is not locked, so one click applies it; data is the same object read
                // before, so it sees the change.
                Terminal.Do("click Letters");
                Assert.Equal(SudokuEmblemsType.Letters, data.Settings.Emblem);

                Terminal.Do("click Elements");
                Terminal.Do("click Close");
                Terminal.Do("click New");
                var page = Terminal.Do("click Very Easy");
                var game = Play.Get<GameViewModel>();
                // Buttons print as "[name: label]"; this picks an empty cell whose answer's button
                // no longer shows the plain digit under the Elements emblem, and First throws if
                // every one still does. The click below still names the button by its digit and
                // must enter the answer.
                var cell = Play.Empty(game).First(c => !page.Contains("[" + Play.Answer(game, c) + ": " + Play.Answer(game, c) + "]"));
                Terminal.Do("click " + cell.Row + " " + cell.Column);
                Terminal.Do("click " + Play.Answer(game, cell));
                Assert.Equal(Play.Answer(game, cell), cell.Value);
            }
            finally
            {
                Vungle.onAdStartedEvent -= played;
            }
        }

        [Fact]
        public void TheFigurePagesShowThePlayersGameAndAboutSharesRatesAndBuys()
        {
            // The game is solved through the view model rather than the terminal, so the
            // statistics page should count exactly one game played and won.
            var game = Play.Get<GameViewModel>();
            game.StartGame(Grading.VeryEasy);
            Play.Solve(game);
            Terminal.Do("click BackToMenu");

            var statistics = Lines(Terminal.Do("click Statistics"));
            Assert.Equal("1", statistics[statistics.IndexOf("Games Played") + 1]);
            // The win rate is formatted with "P1" in the running culture, e.g. "100.0 %" or
            // "100.0%", so the expected text is built the same way instead of being written out.
            Assert.Equal("1 (" + 1f.ToString("P1") + ")", statistics[statistics.IndexOf("Games Won") + 1]);
            Terminal.Do("click Close");
            // Console output is redirected while the achievement and leaderboard pages open, so
            // the reports written to the console can be read back; the old writer is restored
            // before asserting.
            var native = new StringWriter();
            var console = Console.Out;
            Console.SetOut(native);
            Terminal.Do("click Achievements");
            Terminal.Do("click Leaderboards");
            Terminal.Do("click Games Played");
            Console.SetOut(console);
            // With one game completed, the first completion achievement reports 100% and the
            // TotalPlays leaderboard reports 1.
            Assert.Contains("CompleteGameCountAchievement1: 100%", native.ToString());
            Assert.Contains("Leaderboard TotalPlays (ALL_TIME): 1", native.ToString());
            Terminal.Do("click Close");

            Terminal.Do("click About");
            Terminal.Do("click Share");
            // Share must put text on the system copy buffer that starts with the localised
            // ShareGame string.
            Assert.StartsWith(ResourceManager.GetString("ShareGame"), GUIUtility.systemCopyBuffer);
            Terminal.Do("click Rate");
            Assert.True(Play.Get<PlayerController>().PlayerData.RateClicked);
            // Buy without PaidBilling must leave the full version unacquired; the same click
            // inside the using block acquires it.
            Terminal.Do("click Buy");
            Assert.False(Play.Get<PlayerController>().PlayerData.SuperZenkaiAcquired);
            using (new PaidBilling())
            {
                Terminal.Do("click Buy");
                Assert.True(Play.Get<PlayerController>().PlayerData.SuperZenkaiAcquired);
            }
        }

        /// <summary>
        /// Reads a bool property of PlayerSettings by name; GetProperty returns null for an unknown
        /// name, so the following GetValue call then throws.
        /// </summary>
        private static bool Setting(PlayerData data, string name)
        {
            return (bool)typeof(PlayerSettings).GetProperty(name).GetValue(data.Settings);
        }

        /// <summary>
        /// Splits on '\n' only, so a label and its value sit on consecutive list entries, the value
        /// at the label's index plus one.
        /// </summary>
        private static System.Collections.Generic.List<string> Lines(string page)
        {
            return page.Split('\n').ToList();
        }
    }
}
