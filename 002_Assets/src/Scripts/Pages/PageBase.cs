/*
 * Implements stacked full-screen pages and popups that slide in and out with DOTween. Each page
 * registers with PageNavigationService on Awake. A page counts as visible when it is the last
 * child of its parent, and Appear moves it there. Show and hide calls start a coroutine that waits
 * for the tween and then runs the matching OnVisible or OnDisappeared hook. Regular pages move
 * along X and popups along Y, both by offsets of the screen width or height taken from
 * ScreenManager.
 */
using System.Collections;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Pages        
{
    public class PageBase : BaseGameView
    {
        /// <summary>
        /// True only when this page is the last child of its parent, which is the one drawn on top.
        /// For example, with 3 siblings, index 2 gives 2 + 1 == 3.
        /// </summary>
        public bool IsVisible
        {
            get { return transform.parent.childCount == transform.GetSiblingIndex() + 1; }
        }

        /// <summary>
        /// Set by Hide, Disappear and SetBehindCurrentView, cleared by Appear; while set, Escape is
        /// ignored and a screen change snaps the page off-screen again.
        /// </summary>
        protected bool IsHidden = false;
        /// <summary>
        /// Chooses the vertical popup animations instead of the horizontal page ones.
        /// </summary>
        public bool IsPopup = false;

        protected override void Awake()
        {
            base.Awake();

            // Registration happens in Awake, so a page can be found through the service before its
            // own Start runs.
            PageNavigationService.Pages.Add(this);
        }

        public virtual YieldInstruction Hide()
        {
            IsHidden = true;
            // OnDisappeared runs only after the zero-length move has completed.
            return StartCoroutine(StartRoutine(IsPopup ? gameObject.HidePopup() : gameObject.Hide(), OnDisappeared));
        }

        public YieldInstruction Appear(bool fromRight = true)
        {
            IsHidden = false;

            // OnAppearing runs before the page is moved to the top and before its tween starts, so
            // subclasses can reset visuals while the page is still off-screen.
            OnAppearing();

            // Putting the page last draws it on top and makes IsVisible true.
            gameObject.transform.SetAsLastSibling();
            return StartCoroutine(StartRoutine(IsPopup ? gameObject.OpenPopup() : gameObject.Appear(fromRight), OnVisible));
        }

        public void SetBehindCurrentView()
        {
            IsHidden = true;
            // Index childCount - 2 puts this page just below the current top page.
            gameObject.transform.SetSiblingIndex(transform.parent.transform.childCount - 2);

            // Zero duration snaps the page to x = 0 immediately, so it is already in place under
            // the top page.
            gameObject.Appear(true, 0);
        }

        protected virtual void OnAppearing() { }

        protected virtual void OnVisible() { }

        protected virtual void OnDisappeared() { }

        public virtual YieldInstruction Disappear()
        {
            IsHidden = true;
            return StartCoroutine(StartRoutine(IsPopup ? gameObject.ClosePopup() : gameObject.Disappear(), OnDisappeared));
        }

        protected override void ScreenChanged()
        {
            base.ScreenChanged();

            // Screen dimensions may have changed, so a hidden page is moved to the new off-screen
            // offset.
            if (IsHidden)
                Hide();
        }

        /// <summary>
        /// Waits for the tween's completion instruction, then runs onEnd, which ties each animation
        /// to its lifecycle hook.
        /// </summary>
        protected IEnumerator StartRoutine(YieldInstruction t, System.Action onEnd)
        {
            yield return t;

            onEnd();
        }

        protected virtual void OnBackPressed() { }

        private void Update()
        {
            if (IsHidden)
                return;

            // Escape is the Android back button; only the topmost page that is not hidden reacts,
            // so stacked pages do not all handle one press.
            if (Input.GetKeyUp(KeyCode.Escape))//Back button
            {
                if (IsVisible)
                {
                    OnBackPressed();
                    AudioService.Instance.Click();
                }
            }
        }
    }

    public class PageBase<T> : PageBase
    {
        public T DataContext {get;set;}

        protected override void Awake()
        {
            base.Awake();

            // Resolves the view model in Awake, so DataContext is already set when Start and the
            // hooks run.
            DataContext = GetService<T>();
        }
    }

    public static class PageAnimations
    {
        public const float AnimationTime = 0.5f;

        public static YieldInstruction Appear(this GameObject g, bool fromRight = true, float animationTime = AnimationTime)
        {
            // Snaps the object off-screen (to the right when fromRight) before sliding it back to
            // x = 0.
            g.Hide(fromRight);
            return g.transform.DOLocalMoveX(0, animationTime).WaitForCompletion();
        }

        public static YieldInstruction Disappear(this GameObject g, bool toLeft = true)
        {
            // With toLeft the target is -ScreenWidth, otherwise +ScreenWidth.
            return g.transform.DOLocalMoveX(-ScreenManager.Instance.ScreenWidth * (toLeft ? 1 : -1), AnimationTime).WaitForCompletion();
        }

        public static YieldInstruction Hide(this GameObject g, bool toRight = true)
        {
            // Zero duration makes this an instant jump; OpenPopup and HidePopup work the same way
            // on Y.
            return g.transform.DOLocalMoveX(ScreenManager.Instance.ScreenWidth * (toRight ? 1 : -1), 0).WaitForCompletion();
        }

        public static YieldInstruction OpenPopup(this GameObject g, bool fromDown = true)
        {
            g.HidePopup(fromDown);
            return g.transform.DOLocalMoveY(0, AnimationTime).WaitForCompletion();
        }

        public static YieldInstruction ClosePopup(this GameObject g, bool toDown = true)
        {
            return g.transform.DOLocalMoveY(-ScreenManager.Instance.ScreenHeight * (toDown ? 1 : -1), AnimationTime).WaitForCompletion();
        }

        public static YieldInstruction HidePopup(this GameObject g, bool fromDown = true)
        {
            // fromDown places the popup one screen height below the centre (negative Y).
            return g.transform.DOLocalMoveY(-ScreenManager.Instance.ScreenHeight * (fromDown ? 1 : -1), 0).WaitForCompletion();
        }
    }
}
