// The game's scene, continued: the settings, about, statistics, achievements and leaderboard pages, the prefabs they
// fill their lists from and the lock overlays (ad and full version) that cover locked themes and emblems.
using Assets.BrareNia.Behaviours;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.Services.GameServices;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        private static void BuildOptionPages(GameObject canvas)
        {
            // Prefabs are assets, not scene objects: they wait, asleep, under an inactive holder.
            var prefabs = new GameObject("OptionPrefabs");
            prefabs.SetActive(false);

            // Each page moves itself to first sibling of the canvas, so among these pages the one
            // built last, the leaderboard, ends up first and is drawn beneath the others.
            BuildSettingsPage(canvas, prefabs);
            BuildAboutPage(canvas);
            BuildStatisticsPage(canvas);
            BuildAchievementsPage(canvas, prefabs);
            BuildLeaderboardPage(canvas);
        }

        private static void BuildSettingsPage(GameObject canvas, GameObject prefabs)
        {
            // Headers and Content must exist before the OptionTab calls, which put each tab button
            // under Headers and each tab's content under Content.
            var page = OptionPage<SettingsPage, PlayerController>("SettingsPage", canvas, "Page_Settings");
            page.Headers = new GameObject("Headers");
            page.Headers.transform.SetParent(page.transform, false);
            page.Content = Child("Content", page.gameObject);
            page.SettingsContent = OptionTab("Options", page, "Tab_Settings");
            page.ThemesContent = OptionTab("Themes", page, "Tab_Themes");
            page.EmblemsContent = OptionTab("Emblems", page, "Tab_Emblems");

            // One button holds both the fixed label and LanguageText, the text the page keeps; the
            // button is wired to ChangeLanguage.
            var language = Button("Language", page.SettingsContent, page.ChangeLanguage);
            OptionText("LanguageLabel", language.gameObject, "Settings_Language");
            page.LanguageText = Add<Text>("LanguageText", language.gameObject);
            OptionText("MusicLabel", page.SettingsContent, "Settings_Music");
            page.BackgroundMusicSlider = Add<Slider>("MusicVolume", page.SettingsContent);
            // The lambda drops the slider value because BackgroundMusicSliderChanged takes no
            // argument.
            page.BackgroundMusicSlider.onValueChanged.AddListener(volume => page.BackgroundMusicSliderChanged());

            // Each binding is a button row whose label comes from its resource id; the view keeps
            // only the returned key Text.
            var keys = page.KeyBindings = Add<KeyBindingManagerView>("KeyBindings", page.SettingsContent);
            keys.Hint = KeyBindingRow("HintKey", keys, "Key_Hint");
            keys.LastValidBoard = KeyBindingRow("LastValidBoardKey", keys, "Key_LastValidBoard");
            keys.Annotations = KeyBindingRow("PencilKey", keys, "Key_Annotations");
            keys.Eraser = KeyBindingRow("EraserKey", keys, "Key_Eraser");
            // The press-a-key popup is built inside the bindings view and starts hidden.
            keys.FullScreenPopup = Child("PressAKey", keys.gameObject);
            OptionText("PressAKeyText", keys.FullScreenPopup, "Key_Press");
            keys.FullScreenPopup.SetActive(false);

            // The templates for the three tabs' lists go under the inactive holder, so none of
            // them appears on screen itself.
            page.SettingsPrefab = SettingRowPrefab(prefabs);
            page.ThemesPrefab = ThemePrefab(prefabs);
            page.EmblemsPrefab = EmblemPrefab(prefabs);
        }

        private static void BuildAboutPage(GameObject canvas)
        {
            // Headers here holds a single Info tab button, passed no click action, with only its
            // label.
            var page = OptionPage<AboutPage, GameViewModel>("AboutPage", canvas, "Page_About");
            page.Headers = Child("Headers", page.gameObject);
            page.Content = Child("Content", page.gameObject);
            var info = Child("Info", page.Content);
            OptionText("Label", Button("InfoTab", page.Headers, null).gameObject, "Tab_Info");
            // Version is the only text on this page without a resource id, left for the page to
            // set.
            page.Version = Add<Text>("Version", info);
            OptionText("ShareLabel", Button("Share", info, page.ShareApp).gameObject, "About_Share");
            OptionText("RateLabel", Button("Rate", info, page.Rate).gameObject, "About_Rate");
            OptionText("BuyLabel", Button("Buy", info, page.Buy).gameObject, "About_Buy");
        }

        private static void BuildStatisticsPage(GameObject canvas)
        {
            var page = OptionPage<StatisticsPage, MetricsController>("StatisticsPage", canvas, "Page_Statistics");
            var list = Child("Figures", page.gameObject);
            // StatRow returns the value Text, which the page keeps. Each label reads the resource
            // Stat_ plus the same name, so Plays uses Stat_Plays.
            page.Plays = StatRow(list, "Plays");
            page.Completes = StatRow(list, "Completes");
            page.BestTime = StatRow(list, "BestTime");
            page.WorstTime = StatRow(list, "WorstTime");
            page.AvgTime = StatRow(list, "AvgTime");
            page.TotalTime = StatRow(list, "TotalTime");
            page.LongestStreak = StatRow(list, "LongestStreak");
            page.HintsUsed = StatRow(list, "HintsUsed");
            page.LastValidBoard = StatRow(list, "LastValidBoard");
            page.DailyChallenges = StatRow(list, "DailyChallenges");
            page.RemotePlays = StatRow(list, "RemotePlays");
            page.RemoteCompleted = StatRow(list, "RemoteCompleted");

            // A grading block in the same list, with its own name Text and eight rows that reuse
            // the page's Stat_ labels. It has no streak, hints, last-valid-board or
            // daily-challenge figures.
            var grading = Add<GradingStatsView>("GradingStat", list);
            grading.GradingName = Add<Text>("GradingName", grading.gameObject);
            grading.Plays = StatRow(grading.gameObject, "Plays");
            grading.Completes = StatRow(grading.gameObject, "Completes");
            grading.BestTime = StatRow(grading.gameObject, "BestTime");
            grading.WorstTime = StatRow(grading.gameObject, "WorstTime");
            grading.AvgTime = StatRow(grading.gameObject, "AvgTime");
            grading.TotalTime = StatRow(grading.gameObject, "TotalTime");
            grading.RemotePlays = StatRow(grading.gameObject, "RemotePlays");
            grading.RemoteCompleted = StatRow(grading.gameObject, "RemoteCompleted");
            page.GradingStat = grading;
        }

        private static void BuildAchievementsPage(GameObject canvas, GameObject prefabs)
        {
            var page = OptionPage<AchievementsPage, AchievementController>("AchievementsPage", canvas, "Page_Achievements");
            // The list stacks its entries with a VerticalLayoutGroup, which the page also keeps as
            // Layout.
            page.Parent = Child("List", page.gameObject);
            page.Layout = page.Parent.AddComponent<VerticalLayoutGroup>();
            // The entry template lives under the inactive holder, not in the list.
            var view = Add<AchievementView>("Achievement", prefabs);
            view.Image = Add<Image>("Image", view.gameObject);
            view.Title = Add<Text>("Title", view.gameObject);
            view.Description = Add<Text>("Description", view.gameObject);
            // Stored as its GameObject, which also holds the translated completed text.
            view.CompletedBg = Add<Image>("CompletedBg", view.gameObject).gameObject;
            OptionText("CompletedText", view.CompletedBg, "Achievement_Completed");
            page.Prefab = view.gameObject;
        }

        private static void BuildLeaderboardPage(GameObject canvas)
        {
            var page = OptionPage<LeaderboardPage, IGameServices>("LeaderboardPage", canvas, "Page_Leaderboards");
            page.Parent = Child("List", page.gameObject);
            page.Layout = page.Parent.AddComponent<VerticalLayoutGroup>();
            // Unlike the other templates, the leaderboard entry is built inside the visible list
            // rather than under the inactive holder, as a button passed no click action.
            var line = Button("Leaderboard", page.Parent, null);
            // OptionText adds no StringResourceSetter for a null id, so one is added here with its
            // id unset.
            OptionText("Name", line.gameObject, null).gameObject.AddComponent<StringResourceSetter>();
            page.Prefab = line.gameObject;
        }

        /// <summary>
        /// A popup page behind the others: background, accent header with its title and close button, footer.
        /// </summary>
        private static TPage OptionPage<TPage, TData>(string name, GameObject canvas, string title) where TPage : PopupPage<TData>
        {
            // Added under the canvas and then moved to first sibling, so it draws before, and
            // under, the canvas's other children. Every page gets the same close button, wired to
            // its Dismiss.
            var page = Add<TPage>(name, canvas);
            page.transform.SetAsFirstSibling();
            Themed<ImageThemeAwareBehaviour>(page.gameObject.AddComponent<Image>(), ThemeValue.Background);
            // Themed returns the behaviour, so .gameObject reaches the header object that
            // page.Header stores.
            page.Header = Themed<ImageThemeAwareBehaviour>(Add<Image>("Header", page.gameObject), ThemeValue.Accent).gameObject;
            Themed<TextThemeAwareBehaviour>(OptionText("Title", page.Header, title), ThemeValue.ContrastTextColor);
            page.CloseButton = Button("Close", page.Header, page.Dismiss).gameObject;
            page.FrameFooter = Add<Image>("FrameFooter", page.gameObject);
            return page;
        }

        private static T Themed<T>(Graphic graphic, ThemeValue value) where T : BaseThemeAwareBehaviour
        {
            // Sets which theme colour the behaviour follows, then fetches the component from the
            // same object and returns it, so callers get the behaviour rather than the graphic.
            graphic.gameObject.AddComponent<T>().Value = value;
            return graphic.GetComponent<T>();
        }

        /// <summary>
        /// A text showing the string the resource id names, in the current language (none: set by its script).
        /// </summary>
        private static Text OptionText(string name, GameObject parent, string resourceId)
        {
            var text = Add<Text>(name, parent);
            // A null id skips the setter entirely; the leaderboard's Name adds one itself
            // afterwards.
            if (resourceId != null)
            {
                text.gameObject.AddComponent<StringResourceSetter>().ResourceId = resourceId;
            }
            return text;
        }

        /// <summary>
        /// A tab of a page: its header button (the page moves to it) and its content.
        /// </summary>
        private static GameObject OptionTab(string name, SettingsPage page, string title)
        {
            // The tab button is passed no click action but gets a ButtonView. The returned object
            // is the tab's content under page.Content, not the button.
            var tab = Button(name + "Tab", page.Headers, null);
            tab.gameObject.AddComponent<ButtonView>();
            OptionText("Label", tab.gameObject, title);
            return Child(name + "Content", page.Content);
        }

        private static Text KeyBindingRow(string name, KeyBindingManagerView keys, string label)
        {
            // Only the key Text is returned; the row button is passed no click action here.
            var row = Button(name, keys.gameObject, null);
            OptionText("Label", row.gameObject, label);
            return Add<Text>("Key", row.gameObject);
        }

        /// <summary>
        /// A figure of the statistics: its label and its value (returned), on a row coloured by the theme.
        /// </summary>
        private static Text StatRow(GameObject parent, string figure)
        {
            var row = Add<StatView>(figure + "Row", parent);
            row.ThemeBehaviour = Themed<ImageThemeAwareBehaviour>(row.gameObject.AddComponent<Image>(), ThemeValue.SidePanel);
            OptionText("Label", row.gameObject, "Stat_" + figure);
            // The value Text is a sibling of the label, both under the row.
            return Add<Text>(figure, row.gameObject);
        }

        private static GameObject SettingRowPrefab(GameObject prefabs)
        {
            var view = Add<SettingView>("SettingRow", prefabs);
            view.Button = view.gameObject.AddComponent<Button>();
            // Clicking the row calls ToogleValue. The Check image is a child of OnOff, so moving
            // or hiding OnOff carries it along.
            view.Button.onClick.AddListener(view.ToogleValue);
            view.Title = Add<Text>("Title", view.gameObject);
            view.Description = Add<Text>("Description", view.gameObject);
            view.OnOffImage = Add<Image>("OnOff", view.gameObject);
            view.CheckImage = Add<Image>("Check", view.OnOffImage.gameObject);
            return view.gameObject;
        }

        private static GameObject ThemePrefab(GameObject prefabs)
        {
            var view = Add<ThemeView>("ThemeView", prefabs);
            // The whole view is the button that calls SelectTheme; Background and Outline sit on
            // that same object.
            view.gameObject.AddComponent<Button>().onClick.AddListener(view.SelectTheme);
            view.Background = view.gameObject.AddComponent<Image>();
            view.Outline = view.gameObject.AddComponent<Outline>();
            view.Name = Add<Text>("Name", view.gameObject);
            view.SelectedBackground = Add<Image>("Selected", view.gameObject);
            // The checkmark is a child of Selected, so it shows and hides with it; InnerLines and
            // Numbers each get one child here.
            view.SelectedCheckmark = Add<Image>("Checkmark", view.SelectedBackground.gameObject);
            view.InnerLines = Child("InnerLines", view.gameObject);
            Add<Image>("Line", view.InnerLines);
            view.Numbers = Child("Numbers", view.gameObject);
            Add<Text>("Number", view.Numbers);
            return view.gameObject;
        }

        /// <summary>
        /// An emblem and three sample digits drawn with it.
        /// </summary>
        private static GameObject EmblemPrefab(GameObject prefabs)
        {
            var view = Add<EmblemView>("EmblemView", prefabs);
            // Clicking the view calls SelectEmblem; SelectedBackground is stored as a GameObject,
            // not an Image.
            view.gameObject.AddComponent<Button>().onClick.AddListener(view.SelectEmblem);
            view.Name = Add<Text>("Name", view.gameObject);
            view.SelectedBackground = Add<Image>("Selected", view.gameObject).gameObject;
            view.TextParent = Child("Digits", view.gameObject);
            // Three sample digits, Digit1 to Digit3, each holding both a Text and an Emblem image
            // under Digits.
            for (var i = 1; i <= 3; i++)
            {
                var digit = Add<CellValueView>("Digit" + i, view.TextParent);
                digit.Text = Add<Text>("Text", digit.gameObject);
                digit.Emblem = Add<Image>("Emblem", digit.gameObject);
            }
            return view.gameObject;
        }
    }
}
