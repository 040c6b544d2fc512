/*
 * Runs the settings popup for PlayerController data. It has several content panels laid side by
 * side, one screen width apart, and header buttons slide Content to show the panel with the same
 * index. Start hides the restore-purchases button, wires the tabs, lays out the panels, then
 * builds the language label, the boolean settings rows, the theme list and the emblem list. The
 * settings rows read and write the player's settings object directly through closures. The scroll
 * area's height is computed from the row count, row height and the key-binding view.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Helpers;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class SettingsPage : PopupPage<PlayerController>
    {
        public GameObject Headers;
        public GameObject Content;

        public GameObject SettingsContent;
        public GameObject SettingsPrefab;

        public GameObject ThemesContent;
        public GameObject ThemesPrefab;

        public GameObject EmblemsContent;
        public GameObject EmblemsPrefab;

        public KeyBindingManagerView KeyBindings;

        public Button RestorePurchases;

        public Slider BackgroundMusicSlider;

        /// <summary>
        /// The header tab buttons, in child order; button i shows panel i.
        /// </summary>
        Button[] _buttons;

        public Text LanguageText;

        /// <summary>
        /// Panels taken from Content's children; their order must match the header buttons.
        /// </summary>
        ICollection<GameObject> _contents;
        /// <summary>
        /// The index of the panel shown, kept so a screen change can re-centre the same tab.
        /// </summary>
        int _currIdx;

        SettingsViewModel _settingsViewModel;

        protected override void Start()
        {
            base.Start();


            _settingsViewModel = GetService<SettingsViewModel>();

            SetupRestorePurchases();

            _buttons = Headers.GetComponentsInChildren<Button>();
            for (var i = 0; i < _buttons.Length; i++)
            {
                // The loop index is copied so each listener captures its own tab number, not the
                // last value of i.
                int idx = i;
                _buttons[i].onClick.AddListener(() =>
                {
                    AnimateTo(idx);
                });
            }

            // _contents has to be assigned before ScreenChanged, which iterates it to place the
            // panels.
            _contents = Content.GetChildren();
            _currIdx = 0;

            ScreenChanged();
            
            SetupLanguage();
            SetupSettings();
            SetupThemes();
            SetupEmblems();
        }

        void SetupLanguage()
        {
            LanguageText.text = _settingsViewModel.CurrentLanguage.Name;
        }

        public void ChangeLanguage()
        {
            // The view model picks the next language, and the label is then reread from
            // CurrentLanguage.
            _settingsViewModel.NextLanguage();
            SetupLanguage();
        }

        void SetupRestorePurchases()
        {
            RestorePurchases.gameObject.SetActive(false);
            
        }

        void SetupThemes()
        {
            for (var i = 0; i < ThemeService.AvailableThemes.Length; i++)
            {
                var go = Instantiate(ThemesPrefab, ThemesContent.transform);
                go.GetComponent<ThemeView>().Init(ThemeService.AvailableThemes[i]);
                // Each tile gets the locked overlay depending on whether the theme's Id is a
                // locked feature; the emblem tiles below use the same offsets.
                go.AddLockedPrefab(LockedFeatures.IsOnLockFeature(ThemeService.AvailableThemes[i].Id), null, 0f, -155f);
            }
        }

        void SetupEmblems()
        {
            // One tile is created for each key in SudokuEmblems.Instance.
            List<SudokuEmblemsType> emblemsTypes = SudokuEmblems.Instance.Keys.ToList();
            foreach (var emblemsType in emblemsTypes)
            {
                var go = Instantiate(EmblemsPrefab, EmblemsContent.transform);
                go.GetComponent<EmblemView>().Init(emblemsType);
                go.AddLockedPrefab(LockedFeatures.IsOnLockFeature(emblemsType), null, 0f, -155f);
            }
        }

        public void BackgroundMusicSliderChanged()
        {
            _settingsViewModel.ChangeBgSound(BackgroundMusicSlider.value);
        }

        void SetupSettings()
        {
            // The closures below capture this settings instance, so toggling a row writes straight
            // into the player's data.
            var settings = DataContext.PlayerData.Settings;

            SettingViewConfig[] sliders =
            {
                new SettingViewConfig()
                {
                    PropId = "IsFullscreen",
                    PropName = "IsFullscreen",
                    Getter = () => settings.IsFullscreen,
                    Setter = GetService<SettingsViewModel>().SetFullscreen
                },
                new SettingViewConfig()
                {
                    PropId = "ShowTimer",
                    PropName = "ShowTimer",
                    Getter = () => settings.ShowTimer,
                    Setter = (v) => settings.ShowTimer = v
                },
                new SettingViewConfig()
                {
                    PropId = "AutoDeleteAnnotations",
                    PropName = "AutoDeleteAnnotations",
                    Getter = () => settings.AutoDeleteAnnotations,
                    Setter = (v) => settings.AutoDeleteAnnotations = v
                },
                new SettingViewConfig()
                {
                    PropId = "ShowNumberCounter",
                    PropName = "ShowNumberCounter",
                    Getter = () => settings.ShowNumberCounter,
                    Setter = (v) => settings.ShowNumberCounter = v
                },
                new SettingViewConfig()
                {
                    PropId = "DisableNumberButtonOnComplete",
                    PropName = "DisableNumberButtonOnComplete",
                    Getter = () => settings.DisableNumberButtonOnComplete,
                    Setter = (v) => settings.DisableNumberButtonOnComplete = v
                },
                new SettingViewConfig()
                {
                    PropId = "HighlightBoard",
                    PropName = "HighlightBoard",
                    Getter = () => settings.HighlightBoard,
                    Setter = (v) => settings.HighlightBoard = v
                },
                new SettingViewConfig()
                {
                    PropId = "HighlightSameValues",
                    PropName = "HighlightSameValues",
                    Getter = () => settings.HighlightSameValues,
                    Setter = (v) => settings.HighlightSameValues = v
                },
                new SettingViewConfig()
                {
                    PropId = "ShowBoardErrors",
                    PropName = "ShowBoardErrors",
                    Getter = () => settings.ShowBoardErrors,
                    Setter = (v) => settings.ShowBoardErrors = v
                },
                new SettingViewConfig()
                {
                    PropId = "DisableHints",
                    PropName = "DisableHints",
                    Getter = () => settings.DisableHints,
                    Setter = (v) => settings.DisableHints = v
                },
                new SettingViewConfig()
                {
                    PropId = "EnablePuzzleBackground",
                    PropName = "EnablePuzzleBackground",
                    Getter = () => settings.EnablePuzzleBackground,
                    Setter = (v) => settings.EnablePuzzleBackground = v
                }
            };

            // After the loop go holds the last row, whose height is used as the row height below;
            // this requires at least one config.
            GameObject go = null;
            for (var i = 0; i < sliders.Length; i++)
            {
                go = Instantiate(SettingsPrefab, SettingsContent.transform);
                go.GetComponent<SettingView>().Init(settings, sliders[i]);
            }
            
            float keyBindingsHeight = 0;
            keyBindingsHeight = KeyBindings.GetComponent<RectTransform>().sizeDelta.y;
            // Moves the key-binding view last among its siblings.
            KeyBindings.transform.SetAsLastSibling();


            var scrollRectTransform = SettingsContent.GetComponent<RectTransform>();
            // Example: 10 rows 100 units tall and a 400-unit key-binding view give (10 + 2) * 100
            // + 30 + 400 = 1630.
            scrollRectTransform.sizeDelta = new Vector2(scrollRectTransform.sizeDelta.x,
                (sliders.Length + 2) * go.GetComponent<RectTransform>().sizeDelta.y + 30 + keyBindingsHeight);
        }

        protected override void OnDisappeared()
        {
            base.OnDisappeared();

            // Returns to the first panel, so the popup reopens on the first tab.
            AnimateTo(0);
        }

        void AnimateTo(int idx)
        {
            _currIdx = idx;
            // Example: with width 1080 and idx 2, Content moves to -2160, bringing the panel
            // placed at +2160 to the centre.
            Content.transform.DOLocalMoveX(-ScreenService.ScreenWidth*idx, PageAnimations.AnimationTime);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The slider is synced to the stored volume each time the popup opens.
            BackgroundMusicSlider.value = DataContext.PlayerData.Settings.BgMusicVolume;
            KeyBindings.Refresh();
        }

        protected override void ScreenChanged()
        {
            base.ScreenChanged();

            var counter = 0;
            foreach (var c in _contents)
            {
                // Panel n is placed at n screen widths, so panels sit side by side.
                c.transform.DOLocalMoveX(ScreenService.ScreenWidth*counter, 0);
                counter++;
            }

            // Zero duration re-centres the current tab at once for the new width.
            Content.transform.DOLocalMoveX(-ScreenService.ScreenWidth*_currIdx, 0);
        }
    }
}
