/*
 * Builds one button per theme, each with a checkmark that is shown while its theme is active, and
 * sets its own width to the parent's height. Clicking a button sets the theme, hides every
 * checkmark, shows its own and passes the theme to AdContentViewModel.CheckForTheme. Update polls
 * the parent height each frame and re-runs ScreenChanged when it differs from the last applied
 * value.
 */
namespace Assets.Scripts.Views {
    using Assets.Scripts.Helpers;
    using Assets.Scripts.Services;
    using Assets.Scripts.ViewModels;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    public class ThemeSwapperView : BaseGameView {
        public GameObject Prefab;
        public RectTransform Parent;

        private RectTransform _rect;
        private readonly Dictionary<Theme, Image> _checkmarks = new Dictionary<Theme, Image>();

        protected override void Start() {
            // ScreenChanged writes to _rect, so _rect is fetched before anything can call it.
            _rect = GetComponent<RectTransform>();
            base.Start();
            var ts = ThemeService.Current;

            AddTheme(ts.DefaultTheme);
            // Index 0 is skipped because the default theme was already added first. A theme added
            // twice makes _checkmarks.Add throw.
            for(int i = 1; i < ts.AvailableThemes.Length; ++i) {
                AddTheme(ts.AvailableThemes[i]);
            }

            // CurrentTheme must be one of the themes added above, otherwise this lookup throws
            // KeyNotFoundException.
            _checkmarks[ts.CurrentTheme].gameObject.SetActive(true);

            ScreenChanged();
        }

        private void Update() {
            if(Parent.sizeDelta.y != oldSize) {
                ScreenChanged();
            }
        }

        protected override void ScreenChanged() {
            base.ScreenChanged();
            _rect.sizeDelta = new Vector2(Parent.sizeDelta.y, _rect.sizeDelta.y); // set width to be height of parent
            oldSize = Parent.sizeDelta.y;
        }

        private void AddTheme(Theme theme) {
            var go = Instantiate(Prefab, transform);

            var button = go.GetComponent<Button>();
            button.ApplyHighlightColorToButton(theme.Accent, theme.Accent, Color.white);
            button.onClick.AddListener(() => {
                ThemeService.Current.SetTheme(theme);
                foreach (var checkmark in _checkmarks.Values) {
                    checkmark.gameObject.SetActive(false);
                    this.GetService<AdContentViewModel>().CheckForTheme(theme);
                }
                _checkmarks[theme].gameObject.SetActive(true);
            });

            // The true argument includes inactive children, which is needed to find the hidden
            // checkmark. The checkmark is taken to be the last Image found.
            _checkmarks.Add(theme, go.GetComponentsInChildren<Image>(true).Last());

            go.SetActive(true);
        }

        private float oldSize;
    }
}
