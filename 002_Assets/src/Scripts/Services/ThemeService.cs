/*
 * Theme is a serializable set of named colors. ThemeService keeps the active theme and exposes
 * itself through the static Current reference. Awake builds AvailableThemes with DefaultTheme at
 * index 0 followed by the container's themes, publishes the count to MetricsDatabase.TotalThemes,
 * and re-applies the last requested theme id. SetTheme by id resolves the id to a Theme. SetTheme
 * by object records the theme, logs it and raises ThemeChanged. Views read colors through
 * GetThemeColor.
 */
using System;
using System.Linq;
using Assets.BrareNia.Views;
using Assets.Scripts.Components;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using UnityEngine;

namespace Assets.Scripts.Services
{
    [Serializable]
    public class Theme
    {
        public string Id;

        public Color Background;
        public Color Accent;
        public Color TextColor;
        public Color TextSecundaryColor;
        public Color BorderLine;
        public Color InnerLine;
        public Color ButtonInactiveBackground;
        public Color ErrorHighlight;
        public Color Highlight;
        public Color ContrastTextColor;
        public Color SidePanel;
        public Color MenuActiveAlpha;
    }

    public class ThemeService : IoView
    {
        public static ThemeService Current;

        public Theme DefaultTheme;

        public Theme CurrentTheme;

        public Theme[] AvailableThemes;

        public ThemeContainerView Themes;

        public event Action<Theme> ThemeChanged;

        /// <summary>
        /// Index into AvailableThemes used by the constructor. Negative or out-of-range values
        /// leave DefaultTheme selected.
        /// </summary>
        public int IndexTheme;

        /// <summary>
        /// The last id passed to SetTheme. It is kept even when no theme could be applied yet, so
        /// Awake can apply it later.
        /// </summary>
        private string _currTheme;

        public ThemeService()
        {
            Current = this;
            CurrentTheme = DefaultTheme;

            if (IndexTheme > -1 && AvailableThemes != null && AvailableThemes.Length > IndexTheme)
            {
                CurrentTheme = AvailableThemes[IndexTheme];
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Example: three container themes give an array of four, with DefaultTheme at index 0
            // and container theme i at index i + 1.
            AvailableThemes = new Theme[Themes.AvailableThemes.Length + 1];

            AvailableThemes[0] = DefaultTheme;
            for (var i = 1; i < AvailableThemes.Length; i++)
                AvailableThemes[i] = Themes.AvailableThemes[i - 1];

            SetTheme(_currTheme);
            // PlayAGameWithAllThemes compares its count against this total, so the total includes
            // the default theme.
            MetricsDatabase.TotalThemes = AvailableThemes.Length;
        }

        public void SetTheme(string t)
        {
            // Recorded before the early return, so a call made while AvailableThemes is null or
            // empty still takes effect in Awake.
            _currTheme = t;
            if (AvailableThemes == null || AvailableThemes.Length == 0)
                return;

            // A null id, an empty id or the default id all select DefaultTheme. An id not found in
            // AvailableThemes changes nothing and raises no event.
            if (t == DefaultTheme.Id || string.IsNullOrEmpty(t))
                SetTheme(DefaultTheme);
            else
            {
                var theme = AvailableThemes.FirstOrDefault(tt => tt.Id == t);
                if (theme != null)
                {
                    SetTheme(theme);
                }
            }
        }

        public void SetTheme(Theme t)
        {
            // Logging is skipped when no Log instance exists; the theme is applied either way.
            if (Log.Instance != null)
                Log.Instance.SetTheme(t.Id);

            CurrentTheme = t;
            OnThemeChanged(t);
        }

        protected virtual void OnThemeChanged(Theme obj)
        {
            var handler = ThemeChanged;
            if (handler != null) handler(obj);
        }

        public Color GetThemeColor(ThemeValue value)
        {
            switch (value)
            {
                case ThemeValue.Accent:
                    return CurrentTheme.Accent;

                case ThemeValue.Background:
                    return CurrentTheme.Background;

                case ThemeValue.TextColor:
                    return CurrentTheme.TextColor;

                case ThemeValue.BorderLine:
                    return CurrentTheme.BorderLine;

                case ThemeValue.InnerLine:
                    return CurrentTheme.InnerLine;

                case ThemeValue.ButtonInactiveBackground:
                    return CurrentTheme.ButtonInactiveBackground;

                case ThemeValue.ErrorHighlight:
                    return CurrentTheme.ErrorHighlight;

                case ThemeValue.TextSecundaryColor:
                    return CurrentTheme.TextSecundaryColor;

                case ThemeValue.Highlight:
                    return CurrentTheme.Highlight;

                case ThemeValue.ContrastTextColor:
                    return CurrentTheme.ContrastTextColor;

                case ThemeValue.SidePanel:
                    return CurrentTheme.SidePanel;

                case ThemeValue.MenuActiveAlpha:
                    return CurrentTheme.MenuActiveAlpha;
            }

            // Reached only for a ThemeValue that has no case above; the exception message is the
            // value's name.
            throw new ArgumentException(value.ToString());
        }
    }
}
