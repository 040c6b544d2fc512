/*
 * Checks ResourceManager lookups against the shipped English strings, a switch to a French strings
 * file written on the fly, reconfiguration, and missing keys. Each instance points the Resources
 * root at the build output and selects English, so every test starts from the same state of the
 * shared singleton. The language test restores both settings afterwards because that state
 * outlives the test.
 */
using System;
using System.IO;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Resources.Data;
using Assets.Sudoku.Sudoku.Solver.Data;
using Xunit;

namespace Assets.Tests.Framework
{
    public class StringResourceTests
    {
        public StringResourceTests()
        {
            // The manager loads the default language from the shipped Resources folder when first used.
            UnityEngine.Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            ResourceManager.Instance.SetCurrentLanguage(Languages.English);
        }

        [Fact]
        public void GetString_GivesShippedEnglishText()
        {
            Assert.Equal("Very Easy", ResourceManager.GetString("Grading_VeryEasy"));
            // Every Grading member must have an entry, because a missing one would come back as
            // its own key, as the last test shows.
            foreach (Grading grading in Enum.GetValues(typeof(Grading)))
            {
                Assert.NotEqual("Grading_" + grading, ResourceManager.GetString("Grading_" + grading));
            }
        }

        [Fact]
        public void SetCurrentLanguage_RaisesLanguageChangedAndFallsBackToDefaultLanguage()
        {
            var root = Path.Combine(Path.GetTempPath(), "strings-" + Guid.NewGuid().ToString("N"));
            var folder = Path.Combine(root, "Data", "Strings", Languages.French.Locale);
            Directory.CreateDirectory(folder);
            // Only Grading_Easy is translated, so Grading_VeryEasy has to come from the default
            // language later on.
            File.WriteAllText(Path.Combine(folder, "strings.txt"), "Grading_Easy=Facile\r\n");
            var raised = 0;
            EventHandler handler = (s, e) => raised++;
            ResourceManager.Instance.LanguageChanged += handler;
            // Resets the simulated player loop before the label is built; the assert right after
            // shows that the setter fills the Text as soon as its id is set, without running a
            // frame.
            UnityEngine.PlayerLoop.Reset();
            var label = new UnityEngine.GameObject("label");
            var text = label.AddComponent<UnityEngine.UI.Text>();
            label.AddComponent<Assets.BrareNia.Behaviours.StringResourceSetter>().ResourceId = "Grading_Easy";
            Assert.Equal("Easy", text.text);
            try
            {
                UnityEngine.Resources.RootPath = root;
                ResourceManager.Instance.SetCurrentLanguage(Languages.French);

                // One switch raises LanguageChanged exactly once, and the label follows the new
                // language without running a frame.
                Assert.Equal(1, raised);
                Assert.Equal("Facile", ResourceManager.GetString("Grading_Easy"));
                Assert.Equal("Facile", text.text);
                Assert.Equal("Very Easy", ResourceManager.GetString("Grading_VeryEasy"));
            }
            finally
            {
                ResourceManager.Instance.LanguageChanged -= handler;
                // Destroy takes effect at the next frame, hence the Frame call before the root and
                // language go back to English.
                UnityEngine.Object.Destroy(label);
                UnityEngine.PlayerLoop.Frame();
                UnityEngine.Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
                ResourceManager.Instance.SetCurrentLanguage(Languages.English);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SetConfiguration_InTheCurrentLanguage_LoadsTheNewStrings()
        {
            // Reapplies a configuration while English is current; the assert shows that English
            // strings are still served through the configured PropertyStringLoader reading from
            // the Data path.
            ResourceManager.SetConfiguration(new ResourceManagerConfiguration
            {
                StringLoader = new Assets.BrareNia.Resources.Loader.PropertyStringLoader(new Assets.BrareNia.Storage.TextAssetFileSystemService()),
                SupportedLanguages = Languages.KnownLanguages,
                ResourcesPath = "Data"
            });

            Assert.Equal("Very Easy", ResourceManager.GetString("Grading_VeryEasy"));
        }

        [Fact]
        public void GetString_MissingKey_GivesTheKey()
        {
            Assert.Equal("No_Such_Key", ResourceManager.GetString("No_Such_Key"));
        }
    }
}
