/*
 * Reuses NumberView's button machinery for undo/redo. IsNext picks whether the button binds to
 * CanGoForward or CanGoBack and whether a click applies the next or the previous state. The
 * binding sets interactability and dims the label when unavailable. At game start the button hides
 * itself when a remote game exists.
 */
using System;
using Assets.BrareNia.Helpers;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
    public class NextPrevButtonView : NumberView
    {
        private Text _text;

        public bool IsNext;

        protected override void Start()
        {
            // NumberView's theme handling calls ApplyTextColor, whose override below reads _text,
            // so _text is fetched before base.Start.
            _text = GetComponentInChildren<Text>();
            base.Start();

            Binder.Bind<ViewModels.GameViewModel>(DataContext, IsNext ? "CanGoForward" : "CanGoBack", _ =>
            {
                var active = IsNext ? DataContext.CanGoForward : DataContext.CanGoBack;
                _button.interactable = active;
                ApplyTextColor(active);
            }, true);
            DataContext.GameStart += DataContext_GameStart;
        }


        /// <summary>
        /// Replaces NumberView.Clicked entirely, so no number entry or hold clearing happens from
        /// here.
        /// </summary>
        public override void Clicked()
        {
            AudioService.Instance.Hint();
            if(!IsNext)
            {
                DataContext.ApplyPrevState();
            }else
            {
                DataContext.ApplyNextState();
            }

            EventSystem.current.SetSelectedGameObject(null);
        }

        private void DataContext_GameStart(object sender, EventArgs e)
        {
            gameObject.SetActive(DataContext.RemoteGame == null);
        }

        /// <summary>
        /// Unlike NumberView's version, this sets the label colour directly, not through the
        /// main-thread queue, and leaves strike-through and emblems alone. Inactive is the contrast
        /// colour at alpha 0.3.
        /// </summary>
        protected override void ApplyTextColor(bool isActive)
        {
            if (isActive)
                _text.color = ThemeService.CurrentTheme.ContrastTextColor;
            else
                _text.color = ThemeService.CurrentTheme.ContrastTextColor.WithAlpha(0.3f);
        }
    }
}
