/*
 * Holds the selectable themes and builds one tile per theme that paints itself in that theme's
 * colours, shows its localized title and shows its selected state when the active theme equals its
 * own. ThemeView.Init must run before the tile shows anything useful: it stores the theme that the
 * language and theme-change handlers compare against. A click on SelectTheme passes the stored
 * theme to SettingsViewModel.UpdateTheme.
 */
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Model.Notifications;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Components
{
    public class ThemeContainerView : IoView
    {
        public Theme[] AvailableThemes; 

        protected override void Awake()
        {
            base.Awake();
        }
    }

    public class ThemeView : BaseGameView
    {
        public Outline Outline;
        public Image Background;
        public Text Name;

        public Image SelectedBackground;
        public Image SelectedCheckmark;

        public GameObject InnerLines;
        public GameObject Numbers;

        private Theme _theme;

        public ThemeView()
        {
            UsesLocalizedResources = true;
        }

        public void Init(Theme theme)
        {
            _theme = theme;

            Outline.effectColor = theme.BorderLine;
            Background.color = theme.Background;
            // Passing true includes inactive children, so grid lines and numbers that are
            // currently hidden are recoloured too.
            foreach (var l in InnerLines.GetComponentsInChildren<Image>(true))
            {
                l.color = theme.InnerLine;
            }
            foreach (var n in Numbers.GetComponentsInChildren<Text>(true))
            {
                n.color = theme.TextColor;
            }
            // Called after _theme is set, because OnLanguageChanged does nothing while _theme is
            // null.
            OnLanguageChanged();
            Name.color = theme.Accent;

            // Keeps the alpha already set on the selected background and takes only the colour
            // from the theme, so the overlay stays as transparent as designed.
            this.SelectedBackground.color = theme.Background.WithAlpha(SelectedBackground.color.a);
            this.SelectedCheckmark.color = theme.Accent;
            this.ThemeChanged();
        }

        #region IThemeHelperReceiver

        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);

            // Only the tile whose theme equals the newly applied theme shows its selected
            // background, so exactly that tile looks selected.
            SelectedBackground.gameObject.SetActive(obj == _theme);
        }

        #endregion

        public void SelectTheme()
        {
            AudioService.Instance.On();
            GetService<SettingsViewModel>().UpdateTheme(_theme);
        }

        protected override void OnLanguageChanged()
        {
            base.OnLanguageChanged();
            // Language changes can arrive before Init has given this tile a theme, so the title is
            // left alone until then.
            if (_theme == null)
            {
                return;
            }

            Name.text = StringResources.GetTitle(_theme.Id);
        }
    }
}
