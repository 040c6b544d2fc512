/*
 * Shows a tabbed about popup whose tabs are the children of Content, placed side by side one
 * screen width apart. Each header button slides Content so that its matching child sits at the
 * origin. Start wires the listeners in child order, so button i selects content child i.
 * ScreenChanged re-lays the row out instantly for the current screen width, and closing the popup
 * returns to the first tab.
 */
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Resources;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.ViewModels;
using DG.Tweening;
using Assets.Scripts.Slam;

namespace Assets.Scripts.Pages
{
    public class AboutPage : PopupPage<GameViewModel>
    {
        public GameObject Headers;
        public GameObject Content;
        public Text Version;
        private Button[] _buttons;
        private ICollection<GameObject> _contents;
        private int _currIdx;

        protected override void Start()
        {
            base.Start();
            // The label is the application version with a "v" in front of it.
            Version.text = "v" + Application.version;
            _buttons = Headers.GetComponentsInChildren<Button>();
            for (int i = 0; i < _buttons.Length; i++)
            {
                // Copy of the loop counter, so each listener keeps its own index instead of the
                // final value.
                var idx = i;
                _buttons[i].onClick.AddListener(() => AnimateTo(idx));
            }
            _contents = Content.GetChildren();
            _currIdx = 0;
            ScreenChanged();
        }

        public void ShareApp()
        {
            var shareText = ResourceManager.GetString("ShareGame");
            ShareService.Share(shareText, "https://sudokuzenkai.fenririo.com/");
        }

        public void Rate()
        {
            RateService.LaunchRate();
        }

        public void Buy()
        {
            GetService<Purchaser>().BuyFullVersion();
        }

        protected override void ScreenChanged()
        {
            base.ScreenChanged();
            int i = 0;
            foreach (var g in _contents)
            {
                // A duration of 0 places child i at i screen widths with no animation.
                g.transform.DOLocalMoveX(ScreenService.ScreenWidth * i, 0);
                i++;
            }
            // With ScreenWidth 1080 and _currIdx 2, Content moves to -2160, which brings child 2
            // (at 2160) back into view.
            Content.transform.DOLocalMoveX(-ScreenService.ScreenWidth * _currIdx, 0);
        }

        private void AnimateTo(int idx)
        {
            _currIdx = idx;
            Content.transform.DOLocalMoveX(-ScreenService.ScreenWidth * idx, PageAnimations.AnimationTime);
        }

        protected override void OnDisappeared()
        {
            base.OnDisappeared();
            // Animates back to the first tab, so the next opening starts there.
            AnimateTo(0);
        }
    }
}
